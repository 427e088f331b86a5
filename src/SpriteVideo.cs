/*
 * Steps an index through spriteList on a coroutine, about twelve steps a second, wrapping to zero
 * after the last entry. Stop halts the coroutine but keeps the index, so a later Play continues
 * from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteVideo : MonoBehaviour {

    public int currentFrame = 0;
    public List<Sprite> spriteList = new List<Sprite>(); //custom list of sprites

    public void Play()
    {
        SetSprite();

        StartCoroutine("Go");
    }

    public void Stop()
    {
        StopCoroutine("Go");
    }

    IEnumerator Go()
    {
        while(gameObject)
        {
            yield return new WaitForSeconds(0.083333333333333333333333333333333f);
            currentFrame++;

            if(currentFrame >= spriteList.Count)
                currentFrame = 0;

            SetSprite();
        }
    }

    private void SetSprite()
    {
    }
}
