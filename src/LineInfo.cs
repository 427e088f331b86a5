/*
 * Serializable payline data: row index per reel, id, sprite, renderer, color.
 */
using System;
using UnityEngine;

[Serializable]
public class LineInfo
{
  public int[] points = new int[5];
  public int id;
  public Sprite sprite;
  public UILineRenderer lineObject;
  public Color color = Color.white;
}
