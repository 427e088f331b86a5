/*
 * Publishes its sprite list through a static reference set in Awake, also in edit mode.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LinesTexturesCache : MonoBehaviour
{
  public static LinesTexturesCache current;
  public List<Sprite> cache = new List<Sprite>();

  private void Awake()
  {
    LinesTexturesCache.current = this;
  }
}
