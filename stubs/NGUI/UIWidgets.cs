// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UI2DSprite, UITexture, UILabel,
// UIPanel): they hold the values the game sets and reads; nothing is drawn.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		Center,
		Bottom,
	}

	// Set by NGUI at run time, never by the scene.
	[NonSerialized]
	public UIPanel panel;

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	/// <summary>
	/// NGUI moves the transform when the pivot changes, so the widget stays where it was on screen;
	/// this stub only stores the new pivot.
	/// </summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	// The geometry would be rebuilt here; there is no renderer.
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>
	/// In NGUI this snaps the position and sizes sprites and textures to their image; here it
	/// changes nothing.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Filled,
	}

	public enum FillDirection
	{
		Horizontal,
		Radial360,
	}

	[SerializeField]
	protected Type mType = Type.Simple;
	[SerializeField]
	protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField]
	protected float mFillAmount = 1f;

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField]
	private Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	public override Texture mainTexture
	{
		get { return mSprite != null ? mSprite.texture : null; }
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField]
	private Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField]
	private string mText = "";
	[SerializeField]
	private int mFontSize = 16;
	[SerializeField]
	private Font mTrueTypeFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; }
	}
}

public class UIPanel : UIRect
{
	[SerializeField]
	private float mAlpha = 1f;
	[SerializeField]
	private int mDepth = 0;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}
