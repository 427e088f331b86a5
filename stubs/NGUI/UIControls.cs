// Stand-in for NGUI's controls (UIButtonColor, UIButton, UIToggle, UIGrid, UIScrollView, UIRoot,
// SpringPanel): they hold their state; a toggle flips on the OnClick NGUI's camera sends, and a
// spring panel moves its object to the target over engine time.
using System;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	[SerializeField]
	private bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set { mIsEnabled = value; }
	}
}

public class UIButton : UIButtonColor
{
}

public class UIToggle : UIWidgetContainer
{
	// Toggles of one group other than 0 are exclusive: setting one on sets the others off.
	public int group = 0;

	[SerializeField]
	private bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
	}

	public void Set(bool state)
	{
		mIsActive = state;
		if(state && group != 0)
		{
			foreach(UIToggle other in FindObjectsOfType<UIToggle>())
			{
				if(other != this && other.group == group)
				{
					other.mIsActive = false;
				}
			}
		}
	}

	void OnClick()
	{
		if(enabled && (group == 0 || !mIsActive))
		{
			Set(!mIsActive);
		}
	}
}

public class UIGrid : UIWidgetContainer
{
	public bool repositionNow = false;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		float t = 1f - (float)Math.Exp(-strength * Time.deltaTime);
		Vector3 after = before + (target - before) * t;
		if((after - target).magnitude < 0.1f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}
}
