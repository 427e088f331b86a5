/*
 * SymbolInfo holds per-symbol data set in the inspector, and UISymbol displays one symbol from it.
 * In the normal state the sprite is drawn at sorting order -15. SetActive raises it to -12 and may
 * swap in an active prefab, add a frame for the winning combination, and add a wild, scatter or
 * bonus text animation. The coroutine started with each frame waits the given time and then calls
 * SetNormal. The activeUntilSpin flag keeps the symbol highlighted through those timeouts until
 * SetNormal(true) clears it.
 */
using UnityEngine;

[System.Serializable]
public class SymbolInfo
{
	public int id;
	public ESymbolType symbolType;

	[Header("Normal")]
	public Sprite normalSprite;

	[Header("Active")]
	public Sprite activeSprite;
	public EAnimationType activeFrameType = EAnimationType.frame1;
	public int activeFrameId;
	public float activeTime = 2f;
	public EAnimationType activeAnimationType;
	public bool useActiveFrame = true;

	[Header("Active Animation")]
	public GameObject activePrefab;
	public Vector2 activePrefabScale;
	public Vector2 activePrefabPivot;
}

public class UISymbol : MonoBehaviour
{
	public SymbolInfo symbol;
	private SpriteRenderer spriteSymbol;
	private SpriteRenderer frameSprite;
	private SpriteRenderer textSprite;
	private SpriteRenderer spriteFrame;
	private SpriteRenderer spriteFrameBg;
	private UIFrameMeshRenderer frame;
    private UIFrameBackground frameBackground;
	private GameObject activePrefab;
	private bool isActive;
	private bool activeUntilSpin;

	private int normalDepth = -15;
	private int activeDepth = -12;

	private void Awake()
	{
		// Base renderer, created as a child; every state change draws through it.
		spriteSymbol = GUITools.AddChild<SpriteRenderer>(gameObject);
	}

	public void SetNormal(bool resetState = false)
	{
        // With the sticky flag set, only the frame and the text sprite are cleared. The symbol
        // stays active until a call passes true.
        if (resetState)
            activeUntilSpin = false;
		if (activeUntilSpin)
        {
            if(frame != null)
                DestroyImmediate(frame.gameObject);
            if (textSprite != null)
                textSprite.sprite = null;
            return;
        }
		isActive = false;
		spriteSymbol.color = new Color(1f,1f,1f,1f);
		spriteSymbol.sprite = symbol.normalSprite;
		spriteSymbol.sortingOrder = normalDepth;
		SpriteVideoCache.StopAnimate(symbol.activeAnimationType, spriteSymbol);
		if (activePrefab != null)
		{
			DestroyImmediate(activePrefab);
		}
        if (frame != null)
        {
            DestroyImmediate(frame.gameObject);
        }
        if (frameBackground != null)
        {
            DestroyImmediate(frameBackground.gameObject);
        }
        if (frameSprite != null)
		{
			frameSprite.gameObject.SetActive(false);
		}
		if (textSprite != null)
		{
			textSprite.gameObject.SetActive(false);
		}
		if (spriteFrame != null)
		{
			GameObject.DestroyImmediate(spriteFrame.gameObject);
		}
		if (spriteFrameBg != null)
		{
			GameObject.DestroyImmediate(spriteFrameBg.gameObject);
		}
	}

	public void SetActive(float time, int combinationId, bool _activeUntilSpin = false)
	{
		// The flag is only turned on here, and only SetNormal(true) clears it.
		if(_activeUntilSpin)
			activeUntilSpin = true;
		// A sticky symbol that is already highlighted only gets a new frame for the next
		// combination.
		if (activeUntilSpin && isActive)
        {
            CreateFrame(time, combinationId);
            return;
        }
		// The prefab is made once per highlight. The base sprite goes transparent so only the
		// prefab shows.
		if (symbol.activePrefab!=null && activePrefab == null)
		{
			spriteSymbol.color = new Color(1f, 1f, 1f, 0f);
			activePrefab = Instantiate(symbol.activePrefab);
			activePrefab.transform.SetParent(transform);
			activePrefab.transform.localScale = symbol.activePrefabScale;
			activePrefab.transform.localPosition = symbol.activePrefabPivot;
		}
		spriteSymbol.sortingOrder = activeDepth;
		isActive = true;

		// Stops the frame timer of an earlier highlight, so it cannot reset this one.
		StopAllCoroutines();
        CreateFrame(time, combinationId);
        CheckActiveAnimation();
    }

    /// <summary>
    /// Duration, tint and frame data bundled for one highlight.
    /// </summary>
    private class AnimInfo
    {
        public float time;
        public Color color;
        public FrameInfo frameInfo;

        public AnimInfo(float _time, Color _color, FrameInfo _frameInfo)
        {
            time = _time;
            color = _color;
            frameInfo = _frameInfo;
        }
    }

    public void SetExtraActive(float time, int combinationId, bool _activeUntilSpin = false)
    {
        // With an active sprite, only the picture changes: no frame, prefab, depth change or
        // timer.
        if (symbol.activeSprite != null)
        {
            spriteSymbol.sprite = symbol.activeSprite;
        }
        else
        {
            SetActive(time, combinationId, _activeUntilSpin);
        }
    }

	void CheckActiveAnimation()
	{
		Vector2 textPos = Vector2.zero;
		switch (symbol.activeAnimationType)
		{
			// Only wild, scatter and bonus symbols get text. Other types return before any sprite
			// is made.
			case EAnimationType.wild:
			{
				textPos = SlotGame.current.resourcesPack.wildTextPosition;
				break;
			}
			case EAnimationType.scatter:
			{
				textPos = SlotGame.current.resourcesPack.scatterTextPosition;
				break;
			}
			case EAnimationType.bonus:
			{
				textPos = SlotGame.current.resourcesPack.bonusTextPosition;
				break;
			}
			default:
			{
				return;
			}
		}
		if (textSprite == null)
		{
			textSprite = GUITools.AddChild<SpriteRenderer>(gameObject);                
		}
		// Order 5 draws the text above the symbol at -12 or -15.
		textSprite.sortingOrder = 5;
		textSprite.transform.localPosition = textPos;
		SpriteVideoCache.AnimateImage(symbol.activeAnimationType, textSprite);
		textSprite.gameObject.SetActive(true);
	}

    /// <summary>
    /// Fades the frame in over 0.2 s, waits time seconds, then calls SetNormal. Under the sticky
    /// flag that call only removes the frame and text.
    /// </summary>
    private System.Collections.IEnumerator ShowFrame(UIFrameMeshRenderer frame, float time)
    {
        var tweener = TweenAlphaMesh.Begin(frame.gameObject, 0.2f, 1f);
        tweener.from = 0f;

        yield return new WaitForSeconds(time);

        SetNormal();
    }

    void CreateFrame(float time, int combinationId)
    {
        FrameInfo frameInfo = null;
        // Both ids are 1-based, and 0 means none: frame id 3 uses frames[2] and combination 1 uses
        // cache[0]. Without a frame no timer starts, so the symbol stays active until SetNormal is
        // called elsewhere.
        if (symbol.activeFrameId > 0 && combinationId > 0)
        {
            frameInfo = SlotGame.current.resourcesPack.frames[symbol.activeFrameId - 1];

            if (frame != null)
                DestroyImmediate(frame.gameObject);
            frame = NGUITools.AddChild<UIFrameMeshRenderer>(gameObject);
            frame.Init(frameInfo.size, LinesTexturesCache.current.cache[combinationId - 1], 32f);
            frame.transform.localPosition = frameInfo.pivot;

            CreateBackground(frameInfo);

            StartCoroutine(ShowFrame(frame, time));
        }
    }

    void CreateBackground(FrameInfo fi)
    {
        if (frameBackground != null)
        {
            GameObject.DestroyImmediate(frameBackground.gameObject);
        }
        // No background is built unless the frame info asks for one and also supplies its sprite.
        if (fi.useFrameBackground == false)
            return;

        if (fi.useFrameBackground && fi.spriteBg == null)
            return;

        frameBackground = NGUITools.AddChild<UIFrameBackground>(gameObject);
        frameBackground.Init(fi.sizeBg, fi.spriteBg);
    }

	/// <summary>
	/// Tweens this object to targetPosition over time seconds, handing onFinish to MTweenPosition.
	/// </summary>
	public void MoveToPosition(Vector3 targetPosition, System.Action onFinish, float time)
	{
		MTweenPosition.Begin(gameObject, time, targetPosition, onFinish);
	}
}
