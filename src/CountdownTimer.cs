using UnityEngine;

/// <summary>
/// A countdown on engine time, one per kind T (TimerBonus, TimerDailyBonus). current is null when
/// no time is left.
/// </summary>
public abstract class CountdownTimer<T> : MonoBehaviour where T : CountdownTimer<T>
{
	public static T current;

	private float endTime;

	protected abstract ESlotEvent StartedEvent { get; }
	protected abstract ESlotEvent FinishedEvent { get; }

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
		GameObject go = new GameObject(typeof(T).Name);
		DontDestroyOnLoad(go);
		current = go.AddComponent<T>();
		current.endTime = Time.time + seconds;
		EventAggregator.CallEvent(current.StartedEvent);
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
			EventAggregator.CallEvent(FinishedEvent);
		}
	}
}
