/*
 * Base for HUD controls that enable or disable every UIButtonColor beneath them. Awake collects
 * those buttons once, including inactive ones, and subscribes to global lock, unlock, free-spins
 * start and free-spins win events. It then calls RegisterListeners for subclass subscriptions, and
 * OnDestroy mirrors this with UnregisterListeners. Controls with LockOnFreeSpins stay locked from
 * free-spins start until the free-spins win is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameBaseControl : MonoBehaviour
{
    public bool LockOnFreeSpins;
    private bool freeSpinsIsLocked;
    private List<UIButtonColor> childControls = new List<UIButtonColor>();

    private void Awake()
    {
        // Buttons are gathered only here, so buttons added later are not toggled.
        gameObject.GetComponentsInChildren<UIButtonColor>(true, childControls);
        EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
        EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
        EventAggregator.AddListener(ESlotEvent.SlotEventStartFreeSpins, LockFreeSpins);
        EventAggregator.AddListener(ESlotEvent.SlotEventShowFreeSpinsWin, UnlockFreeSpins);
        RegisterListeners();
    }

    public virtual void RegisterListeners()
    {
    }

    private void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventStartFreeSpins, LockFreeSpins);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventShowFreeSpinsWin, UnlockFreeSpins);
        UnregisterListeners();
    }

    public virtual void UnregisterListeners()
    {
    }

    public virtual void OnLockButtons(EventMessage mes)
    {
        foreach (UIButtonColor button in childControls)
        {
            button.isEnabled = false;
        }
    }

    public virtual void OnUnlockButtons(EventMessage mes)
    {
        // && binds before ||, so auto mode refuses unlocking for every control, while the
        // free-spins lock applies only when LockOnFreeSpins is set.
        if (LockOnFreeSpins && freeSpinsIsLocked
            || UISpinButton.current.IsAutoMode)
            return;

        foreach (UIButtonColor button in childControls)
        {
            button.isEnabled = true;
        }
    }

    private void LockFreeSpins(EventMessage mes)
    {
        if (LockOnFreeSpins)
        {
            // The flag keeps global unlock events from re-enabling these buttons until
            // UnlockFreeSpins clears it.
            freeSpinsIsLocked = true;
            OnLockButtons(null);
        }
    }

    private void UnlockFreeSpins(EventMessage mes)
    {
        if (LockOnFreeSpins && freeSpinsIsLocked)
        {
            freeSpinsIsLocked = false;
            OnUnlockButtons(null);
        }
    }
}
