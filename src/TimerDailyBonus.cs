using UnityEngine;

/// <summary>
/// Countdown to the next daily bonus (the wheel) on engine time. current is null when no time is left.
/// </summary>
public class TimerDailyBonus : MonoBehaviour
{
	public static TimerDailyBonus current;

	private float endTime;

	/// <summary>
	/// Replaces a running timer. With no time left current stays null and no event is raised: the
	/// caller checks current itself.
	/// </summary>
	public static void StartTimer(int seconds)
	{
		if (current != null)
		{
			Destroy(current.gameObject);
			current = null;
		}
		if (seconds <= 0)
		{
			return;
		}
		GameObject go = new GameObject("TimerDailyBonus");
		DontDestroyOnLoad(go);
		current = go.AddComponent<TimerDailyBonus>();
		current.endTime = Time.time + seconds;
		EventAggregator.CallEvent(ESlotEvent.SlotEventDailyBonusTimerStarted);
	}

	// seconds left, 0 when no timer runs
	public static int GetTimer()
	{
		return current == null ? 0 : Mathf.Max(Mathf.CeilToInt(current.endTime - Time.time), 0);
	}

	// "HH:MM:SS"
	public static string GetTimerStr()
	{
		int t = GetTimer();
		return string.Format("{0:00}:{1:00}:{2:00}", t / 3600, t / 60 % 60, t % 60);
	}

	void Update()
	{
		if (current == this && Time.time >= endTime)
		{
			current = null;
			Destroy(gameObject);
			EventAggregator.CallEvent(ESlotEvent.SlotEventDailyBonusTimerFinished);
		}
	}
}
