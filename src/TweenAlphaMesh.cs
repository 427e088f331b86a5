using UnityEngine;

/// <summary>
/// Tweens the alpha of the UIFrameMeshRenderer on the same object.
/// </summary>
public class TweenAlphaMesh : UITweener
{
	public float from;
	public float to;

	private UIFrameMeshRenderer frame;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (frame == null)
		{
			frame = GetComponent<UIFrameMeshRenderer>();
		}
		frame.alpha = from + (to - from) * factor;
	}

	// from the frame's current alpha to "to"
	public static TweenAlphaMesh Begin(GameObject go, float duration, float to)
	{
		TweenAlphaMesh tw = UITweener.Begin<TweenAlphaMesh>(go, duration);
		tw.from = go.GetComponent<UIFrameMeshRenderer>().alpha;
		tw.to = to;
		return tw;
	}
}
