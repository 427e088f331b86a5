//DESCRIPTION:  this class animates a UI2DSprite
using System.Collections.Generic;

using UnityEngine;

[ExecuteInEditMode]
public class SpriteAnimation : MonoBehaviour
{
    /// <summary>
    /// Awake falls back to the UI2DSprite on the same object when this is left unset.
    /// </summary>
    public UI2DSprite target; //image that must be animated
    public List<Sprite> spriteList = new List<Sprite>(); //custom list of sprites
    public ESpriteAnimationPlayMode mode = ESpriteAnimationPlayMode.loop; //animations play mode
    public bool playOnStart = true;
    public int frame_rate = 12; //animation speed

    /// <summary>
    /// Index into spriteList; Play resets it to 0, and after a once pass it is left equal to
    /// spriteList.Count.
    /// </summary>
    public int currentFrame = 0;
    /// <summary>
    /// Editor trigger: Update sorts the list by name, calls Play, then clears this flag.
    /// </summary>
    public bool playNow;
    public bool sortNow;
    public bool isPlaying;
    public bool sortOnAwake;

    /// <summary>
    /// Time gathered since the last frame change, carried over so leftover time counts toward the
    /// next frame.
    /// </summary>
    private float mDelta;

    void Awake()
    {
        if(target == null)
            target = GetComponent<UI2DSprite>();
        isPlaying = false;

        if(sortOnAwake)
            Sort();
    }

    void Start()
    {
        // Shows frame 0 at once; with an empty list nothing plays.
        if(spriteList.Count > 0 && playOnStart)
        {
            SetSprite();
            isPlaying = true;
        }
    }

    public void Play()
    {
        // Play does nothing while the target is inactive or disabled.
        if(target.isActiveAndEnabled)
        {
            currentFrame = 0;
            SetSprite();
            isPlaying = true;
        }
    }

    public void Stop()
    {
        isPlaying = false;
    }

    private void SetSprite()
    {
        // A null entry keeps the previous sprite on screen, though Update still advances the
        // index.
        if(spriteList[currentFrame] == null)
            return;

        target.sprite2D = spriteList[currentFrame];
        Vector2 pivot = spriteList[currentFrame].pivot;
        pivot.x /= spriteList[currentFrame].rect.width;
        pivot.y /= spriteList[currentFrame].rect.height;
        target.MakePixelPerfect();
    }

    void Update()
    {
        // Frames advance only in play mode, although the component also runs in the editor.
        if(Application.isPlaying && isPlaying)
        {
            mDelta += Time.deltaTime;

            // At frame_rate 12 the step is about 0.083 s; a frame needs mDelta above that, and at
            // most one frame advances per Update.
            float step = 1f / frame_rate;

            if(step < mDelta)
            {
                mDelta = step > 0f?mDelta - step:0f;

                currentFrame++;

                // In once mode the last sprite stays shown and playback stops.
                if(currentFrame >= spriteList.Count)
                {
                    if(mode == ESpriteAnimationPlayMode.loop)
                    {
                        currentFrame = 0;
                    }
                    else
                    {
                        isPlaying = false;

                        return;
                    }
                }

                SetSprite();
            }
        }

        if(Application.isEditor
           && playNow)
        {
            spriteList.Sort(delegate(Sprite spr1, Sprite spr2)
            {
                return spr1.name.CompareTo(spr2.name);
            });

            Play();
            playNow = false;
        }
    }

    private void Sort()
    {
        spriteList.Sort(delegate(Sprite spr1, Sprite spr2)
        {
            return spr1.name.CompareTo(spr2.name);
        });
    }
}
