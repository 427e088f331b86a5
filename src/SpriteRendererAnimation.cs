//DESCRIPTION:  this class animates a SpriteRenderer
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Coroutine-driven variant; isPlaying is raised inside Go and lowered when Go ends or Stop ends it.
/// </summary>
[ExecuteInEditMode]
public class SpriteRendererAnimation : MonoBehaviour
{
    public SpriteRenderer target; //image that must be animated
    public List<Sprite> spriteList = new List<Sprite>(); //custom list of sprites
    public ESpriteAnimationPlayMode mode = ESpriteAnimationPlayMode.loop; //animations play mode
    public bool playOnStart = true;
    public int frame_rate = 12; //animation speed

    public int currentFrame = 0;
    public bool playNow;
    public bool sortNow;
    public bool isPlaying;

    void Awake()
    {
        if(target == null)
            target = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        if(spriteList.Count > 0 && playOnStart)
        {
            SetSprite();
            StartCoroutine("Go");
        }
    }

    public void Play()
    {
        if(target.enabled)
        {
            currentFrame = 0;
            SetSprite();
            // If Go is already running, it just continues from the reset frame, so a second loop
            // is never started here.
            if(!isPlaying)
                StartCoroutine("Go");
        }
    }

    public void Stop()
    {
        // Stopping by name only reaches coroutines started with the same string name.
        StopCoroutine("Go");
        isPlaying = false;
    }

    IEnumerator Go()
    {
        isPlaying = true;

        while(gameObject)
        {
            // A frame_rate of 12 waits about 0.083 s per frame.
            yield return new WaitForSeconds(1f / frame_rate);
            currentFrame++;

            // In once mode the loop exits with currentFrame equal to spriteList.Count.
            if(currentFrame >= spriteList.Count)
            {
                if(mode == ESpriteAnimationPlayMode.loop)
                    currentFrame = 0;
                else
                    break;
            }

            SetSprite();
        }

        isPlaying = false;
    }

    private void SetSprite()
    {
        if(spriteList[currentFrame] == null)
            return;

        target.sprite = spriteList[currentFrame];
    }
}
