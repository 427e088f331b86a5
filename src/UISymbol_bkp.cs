/*
 * Displays one symbol with an NGUI UI2DSprite for the normal picture and SpriteRenderers for the
 * frame, background and text. SetActive and SetExtraActive each start a coroutine by name. The
 * coroutine marks the symbol, draws frame sprites from SlotGame.GetFrameInfo tinted by the given
 * color, waits, and then calls SetNormal. Starting by name lets the matching StopCoroutine call
 * cancel a pending timer before a new one begins. The activeUntilSpin flag makes SetNormal and
 * repeated SetActive calls return early until SetNormal(true) clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISymbol_bkp : MonoBehaviour
{
    public SymbolInfo symbol;
    private UI2DSprite spriteSymbol1;
    
    private SpriteRenderer spriteSymbol;
    private SpriteRenderer frameSprite;
    private SpriteRenderer textSprite;
    private SpriteRenderer spriteFrame;
    private SpriteRenderer spriteFrameBg;
    private GameObject activePrefab;
    private bool isActive;
    private bool activeUntilSpin;

    private int normalDepth = -15;
    private int activeDepth = -12;

    private void Awake()
    {        
        // spriteSymbol1 carries the normal picture. spriteSymbol only takes the sorting order and
        // animation stops.
        spriteSymbol1 = GUITools.AddChild<UI2DSprite>(gameObject);        
        spriteSymbol = GUITools.AddChild<SpriteRenderer>(gameObject);
    }

    public void SetNormal(bool resetState = false)
    {
        if (resetState)
            activeUntilSpin = false;
        if (activeUntilSpin)
            return;
        isActive = false;

        spriteSymbol1.sprite2D = symbol.normalSprite;
        // Resizes the widget to the sprite's native pixel size.
        spriteSymbol1.MakePixelPerfect();
        SpriteVideoCache.StopAnimate(symbol.activeAnimationType, spriteSymbol);
        if (activePrefab != null)
        {
            // Destroy waits until the end of the frame, while the frame sprites below are removed
            // at once.
            Destroy(activePrefab);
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

    public void SetActive(float time, Color color, bool _activeUntilSpin = false, EAnimationType activeFrame = EAnimationType.frame1)
    {
        if (_activeUntilSpin)
            activeUntilSpin = true;
        // While sticky and already active, further highlights are ignored entirely.
        if (activeUntilSpin && isActive)
            return;
        if (symbol.activePrefab != null && activePrefab == null)
        {
            activePrefab = Instantiate(symbol.activePrefab);
            activePrefab.transform.SetParent(transform);
            activePrefab.transform.localScale = symbol.activePrefabScale;
            activePrefab.transform.localPosition = symbol.activePrefabPivot;
        }
        spriteSymbol.sortingOrder = activeDepth;

        // StopCoroutine with a string stops only coroutines started by that name, which is why
        // both coroutines are started by name.
        StopCoroutine("ActiveAnimation");

        FrameInfo frameInfo = null;
        // An id of 0 is looked up too; only negative ids mean no frame.
        if (symbol.activeFrameId >= 0)
            frameInfo = SlotGame.current.GetFrameInfo(symbol.activeFrameId);

        // A time of 0 or less falls back to the symbol's own: time 0 with activeTime 2 runs for 2
        // s.
        AnimInfo animInfo = new AnimInfo(time > 0 ? time : symbol.activeTime, color, frameInfo);

        StartCoroutine("ActiveAnimation", animInfo);
    }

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

    private IEnumerator ActiveAnimation(AnimInfo info)
    {
        isActive = true;

        SetState(symbol.activeSprite);        
        SetFrame(info.frameInfo, info.color);

        yield return new WaitForSeconds(info.time);
        // Under the sticky flag this returns early, so the highlight stays.
        SetNormal();
    }

    public void SetExtraActive(float time, Color color)
    {
        StopCoroutine("ExtraActiveAnimation");
        // Unlike SetActive, this first resets to normal, which the sticky flag can turn into a
        // no-op.
        SetNormal();

        FrameInfo frameInfo = null;
        if (symbol.activeFrameId >= 0)
            frameInfo = SlotGame.current.GetFrameInfo(symbol.activeFrameId);

        AnimInfo animInfo = new AnimInfo(time > 0 ? time : symbol.activeTime, color, frameInfo);

        StartCoroutine("ExtraActiveAnimation", animInfo);
    }

    private IEnumerator ExtraActiveAnimation(AnimInfo info)
    {
       SetState(symbol.activeSprite);       
       SetFrame(info.frameInfo, info.color);
       
        yield return new WaitForSeconds(info.time);
        SetNormal();
    }

    private void SetState(Sprite spr)
    {
    }

    private void SetFrame(FrameInfo frameInfo, Color _color)
    {
        // Without frame info, any frame and background left from before are removed.
        if (frameInfo == null)
        {
            if (spriteFrame != null)
            {
                GameObject.DestroyImmediate(spriteFrame.gameObject);
            }
            if (spriteFrameBg != null)
            {
                GameObject.DestroyImmediate(spriteFrameBg.gameObject);
            }
            return;
        }
        if (symbol.useActiveFrame)
        {
            if (frameInfo.frameSprite != null)
            {                
                // The frame sits at sorting order 0 and takes the line color only when
                // withLineColor is set.
                SetSpriteFrame(ref spriteFrame, frameInfo.frameSprite, frameInfo.frameAnim, 0, frameInfo.withLineColor ? _color : Color.white);
            }
            if (frameInfo.bgSprite != null)
            {
                // The background goes two below the symbol's current order, e.g. -14 after
                // SetActive has set -12.
                SetSpriteFrame(ref spriteFrameBg, frameInfo.bgSprite, frameInfo.bgAnim, spriteSymbol.sortingOrder - 2, Color.white);
            }
        }
    }

    /// <summary>
    /// srp is passed by ref, so a renderer created here is stored in the caller's field and reused
    /// next time.
    /// </summary>
    private void SetSpriteFrame(ref SpriteRenderer srp, Sprite spr, RuntimeAnimatorController anim, int dept, Color color)
    {
        if (srp == null)
        {
            srp = NGUITools.AddChild<SpriteRenderer>(gameObject);
        }
        srp.sortingOrder = dept;
        srp.sprite = spr;
        srp.color = color;

        // Each call restarts a 0.2 s fade from transparent.
        TweenAlpha tweener = TweenAlpha.Begin(srp.gameObject, .2f, 1f);
        tweener.from = 0;

        if (anim != null)
        {
            if (srp.GetComponent<Animator>() == null)
                srp.gameObject.AddComponent<Animator>();
            srp.GetComponent<Animator>().runtimeAnimatorController = anim;
            // Rebind resets the Animator so the new controller starts from its initial state.
            srp.GetComponent<Animator>().Rebind();
        }
    }

    public void MoveToPosition(Vector3 targetPosition, System.Action onFinish, float time)
    {
        MTweenPosition.Begin(gameObject, time, targetPosition, onFinish);
    }
}
