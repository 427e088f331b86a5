using UnityEngine;

/// <summary>
/// A default instance has eventType none and zero delay.
/// </summary>
public struct EventInQueue //structure for storing events in queue
{
    public ESlotEvent eventType; //event type
    public EventMessage message; //event content
    public float time; //event delay
}
