/*
 * Serializable frame settings: frame and background sprites with their animators, a line-color
 * flag, spriteBg with a size and pivot, and a frame-background toggle with its own size and pivot;
 * both sizes default to 200 by 200.
 */
using System;
using UnityEngine;

[Serializable]
public class FrameInfo
{
  public int id;
  [Header("Frame")]
  public Sprite frameSprite;
  public RuntimeAnimatorController frameAnim;
  [Header("Background")]
  public Sprite bgSprite;
  public RuntimeAnimatorController bgAnim;
  [Space(5f)]
  public bool withLineColor;
  public Sprite spriteBg;
  public Vector2 size = new Vector2(200f, 200f);
  public Vector2 pivot = new Vector2(0.0f, 0.0f);
  [Header("Frame Background")]
  public bool useFrameBackground = true;
  public Vector2 sizeBg = new Vector2(200f, 200f);
  public Vector2 pivotBg = new Vector2(0.0f, 0.0f);
}
