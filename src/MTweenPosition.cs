/*
 * Moves an object's local position in a straight line, from where it stands when Begin is called
 * to the target, blended by the tweener's factor.
 */
using System;
using UnityEngine;

/// <summary>
/// Tweens transform.localPosition and calls onFinish at the end.
/// </summary>
public class MTweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Factor 0.5 between (0,0,0) and (2,4,0) gives (1,2,0).
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static MTweenPosition Begin(GameObject go, float duration, Vector3 to, Action onFinish)
	{
		MTweenPosition tw = UITweener.Begin<MTweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = to;
		tw.onFinishAction = onFinish;
		return tw;
	}
}
