using System;
using UnityEngine;

/// <summary>
/// Tweens a number from "from" to "to" and hands each value to OnValueChange.
/// </summary>
public class TweenValue : UITweener
{
	public float from;
	public float to;
	public Action<float> OnValueChange;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (OnValueChange != null)
		{
			OnValueChange(from + (to - from) * factor);
		}
	}

	public static TweenValue Begin(GameObject go, float duration, float from, float to)
	{
		TweenValue tw = UITweener.Begin<TweenValue>(go, duration);
		tw.from = from;
		tw.to = to;
		tw.OnValueChange = null;
		return tw;
	}

	// fillAmount of the sprite
	public static TweenValue BeginFill(UI2DSprite sprite, float duration, float from, float to)
	{
		TweenValue tw = Begin(sprite.gameObject, duration, from, to);
		tw.OnValueChange = v => sprite.fillAmount = v;
		return tw;
	}

	// label text, "{0:0}" unless a format is given
	public static TweenValue BeginLabel(UILabel label, float duration, float from, float to, string format = null)
	{
		TweenValue tw = Begin(label.gameObject, duration, from, to);
		tw.OnValueChange = v => label.text = string.Format(format ?? "{0:0}", v);
		return tw;
	}
}
