// Stand-in for NGUI's tweens: UITweener (the base the game's own tweens subclass too) advances its
// factor over engine time (once, or back and forth) and calls onFinishAction at the end;
// TweenPosition, TweenScale, TweenAlpha and TweenColor move the object's local position, local
// scale, widget/panel (or sprite renderer) alpha and widget colour from their value at Begin to
// the target.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		BounceIn,
	}

	public enum Style
	{
		Once,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public Action onFinishAction;
	public float tweenFactor = 0f;

	private bool mStarted = false;
	private float mStartTime = 0f;
	private float mDirection = 1f;

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if(comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.tweenFactor = 0f;
		comp.style = Style.Once;
		comp.method = Method.Linear;
		comp.onFinishAction = null;
		comp.enabled = true;
		return comp;
	}

	/// <summary>
	/// This reads Time.time and Time.deltaTime, so a time scale of 0 freezes these tweens, unlike
	/// NGUI, whose tweens ignore the time scale by default. NGUI also zeroes the delta on the frame
	/// a tween starts; here that first frame already advances the factor.
	/// </summary>
	void Update()
	{
		if(!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if(Time.time < mStartTime)
		{
			return;
		}

		tweenFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;

		if(style == Style.PingPong)
		{
			if(tweenFactor > 1f)
			{
				tweenFactor = 1f - (tweenFactor - (float)Math.Floor(tweenFactor));
				mDirection = -1f;
			}
			else if(tweenFactor < 0f)
			{
				tweenFactor = -tweenFactor;
				tweenFactor -= (float)Math.Floor(tweenFactor);
				mDirection = 1f;
			}
		}

		if(style == Style.Once && tweenFactor >= 1f)
		{
			tweenFactor = 1f;
			Sample(1f, true);
			enabled = false;
			if(onFinishAction != null)
			{
				onFinishAction();
			}
		}
		else
		{
			Sample(tweenFactor, false);
		}
	}

	// Applies the method's curve to the factor and hands the value to the tween.
	private void Sample(float factor, bool isFinished)
	{
		float val = Math.Clamp(factor, 0f, 1f);
		switch(method)
		{
		case Method.EaseIn:
			val = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - val));
			break;
		case Method.EaseOut:
			val = (float)Math.Sin(0.5 * Math.PI * val);
			break;
		case Method.BounceIn:
			val = BounceLogic(val);
			break;
		}
		// NGUI runs the eased value through the tweener's animationCurve before OnUpdate; this
		// stub has no curve and passes the value straight on.
		OnUpdate(val, isFinished);
	}

	private static float BounceLogic(float val)
	{
		if(val < 0.363636f)
		{
			return 7.5685f * val * val;
		}
		if(val < 0.727272f)
		{
			val -= 0.545454f;
			return 7.5625f * val * val + 0.75f;
		}
		if(val < 0.90909f)
		{
			val -= 0.818181f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	// As NGUI does, a tween begun with no duration jumps to its end at once, without finishing.
	protected void FinishAtOnceIfNoDuration()
	{
		if(duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.FinishAtOnceIfNoDuration();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.FinishAtOnceIfNoDuration();
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the object's widget or panel, or else of its sprite renderer.
	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if(rect != null)
			{
				return rect.alpha;
			}
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color.a : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if(rect != null)
			{
				rect.alpha = value;
				return;
			}
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if(sr != null)
			{
				Color c = sr.color;
				c.a = value;
				sr.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.FinishAtOnceIfNoDuration();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// NGUI's TweenColor also reads and writes a SpriteRenderer, a Light or a material colour; here
	/// only a UIWidget counts, and any other object reads white and ignores sets.
	/// </summary>
	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if(w != null)
			{
				w.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.FinishAtOnceIfNoDuration();
		return comp;
	}
}
