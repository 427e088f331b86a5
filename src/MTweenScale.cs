using UnityEngine;

/// <summary>
/// Tweens transform.localScale.
/// </summary>
public class MTweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	// from the current scale to "to"
	public static MTweenScale Begin(GameObject go, float duration, Vector3 to)
	{
		MTweenScale tw = UITweener.Begin<MTweenScale>(go, duration);
		tw.from = go.transform.localScale;
		tw.to = to;
		return tw;
	}
}
