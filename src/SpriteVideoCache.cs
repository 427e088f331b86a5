/*
 * Drives shared frame animations: each SpriteVideoData holds the frames for one EAnimationType
 * plus the renderers showing it, and the SpriteVideoCache singleton runs one coroutine that
 * advances every active set about twelve times a second. AnimateImage registers a renderer under
 * its type and starts the loop if idle; StopAnimate unregisters it. A skip-win-animation event
 * stops the loop and empties every set. Awake must run first, since the static calls go through
 * current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class SpriteVideoData
{
    public int id;
    public string name;
    public List<Sprite> spriteList = new List<Sprite>(); //custom list of sprites
    internal Material animatedMaterial;
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    public EAnimationType animationType = EAnimationType.none;
    /// <summary>
    /// One index for the whole set, so every registered renderer shows the same frame.
    /// </summary>
    private int currentFrame = 0;

    public void Add2DSprite(SpriteRenderer image)
    {
        if(!sprites.Contains(image))
        {
            sprites.Add(image);
        }
    }

    public void Remove2DSprite(SpriteRenderer image)
    {
        if(sprites.Contains(image))
            sprites.Remove(image);
    }

    public void Reset()
    {
        sprites.Clear();
        currentFrame = 0;
    }

    public void UpdateSprites()
    {
        foreach(SpriteRenderer sprite in sprites)
        {
            if(sprite == null)
                continue;

            // Disabled renderers are skipped but the shared index still advances.
            if(!sprite.enabled)
                continue;

            sprite.sprite = spriteList[currentFrame];
        }

        currentFrame++;

        // With three frames the index runs 0, 1, 2, 0.
        if(currentFrame >= spriteList.Count)
            currentFrame = 0;
    }
}

public class SpriteVideoCache : MonoBehaviour
{
    public static SpriteVideoCache current;

    public List<SpriteVideoData> animations = new List<SpriteVideoData>();
    public Dictionary<EAnimationType, SpriteVideoData> animatedNow = new Dictionary<EAnimationType, SpriteVideoData>();

    private bool isPlaying;

    void Awake()
    {
        current = this;

        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimations);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimations);
    }

    public static void AnimateImage(EAnimationType type, SpriteRenderer animatedImage)
    {
        if(!current.animatedNow.ContainsKey(type))
            current.animatedNow.Add(type, current.animations.Find(a => a.animationType == type));

        current.animatedNow[type].Add2DSprite(animatedImage);

        // StartCoroutine runs Play up to its first yield at once, so isPlaying is already true
        // when this returns and a second call does not start another loop.
        if(!current.isPlaying)
            current.StartCoroutine("Play");
    }

    public static void StopAnimate(EAnimationType type, SpriteRenderer animatedImage)
    {
        // The type's entry stays in animatedNow and the loop keeps running.
        if(current.animatedNow.ContainsKey(type))
            current.animatedNow[type].Remove2DSprite(animatedImage);
    }

    IEnumerator Play()
    {
        isPlaying = true;

        while(isPlaying)
        {
            UpdateSprites();
            yield return new WaitForSeconds(0.083333333333333333333333333333333f);
        }
    }

    private void UpdateSprites()
    {
        foreach(KeyValuePair<EAnimationType, SpriteVideoData> item in animatedNow)
        {
            item.Value.UpdateSprites();
        }
    }

    void OnSkipAnimations(EventMessage mes)
    {
        // Clearing the flag lets the next AnimateImage restart the loop.
        isPlaying = false;
        StopCoroutine("Play");

        foreach(KeyValuePair<EAnimationType, SpriteVideoData> item in animatedNow)
        {
            item.Value.Reset();
        }

        animatedNow.Clear();
    }
}
