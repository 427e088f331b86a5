/*
 * Holds one game's serialized assets: symbols, reels, frames, text positions, sound clips, dialog
 * prefabs, extra sprite animations and match-3 sprites. Init sorts each extra animation's frames
 * by name and registers the animation with SpriteVideoCache.current, which must exist before Init
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResourcesPack : MonoBehaviour
{
  public int game_id;
  public string game_name;
  public List<SymbolInfo> symbols;
  [Header("Reels")]
  public UIReel[] reelsContainer = new UIReel[0];
  [Header("Frames")]
  public FrameInfo[] frames = new FrameInfo[0];
  public Vector2 bonusTextPosition;
  public Vector2 wildTextPosition;
  public Vector2 scatterTextPosition;
  [Header("Sounds")]
  public AudioClip buttonDefault;
  public AudioClip buttonSpin;
  public AudioClip buttonStop;
  public AudioClip buttonBet;
  public AudioClip buttonLine;
  public AudioClip windowOpen;
  public AudioClip windowClose;
  [Space(10f)]
  public AudioClip reelRotation;
  public AudioClip reelAnticipation;
  public AudioClip reelSingleStop;
  [Header("Wins")]
  [Space(10f)]
  public AudioClip win;
  public AudioClip bigWin;
  public AudioClip megaWin;
  public AudioClip scatters;
  [Space(10f)]
  [Header("Double")]
  public AudioClip doubleWin;
  public AudioClip doubleLoose;
  [Header("Music")]
  public AudioClip backgroundNormal;
  public AudioClip backgroundFreeSpins;
  [Header("Dialogs")]
  public GameObject bigWinPrefab;
  public GameObject megaWinPrefab;
  public GameObject payTablePrefab;
  public List<SpriteVideoData> extraAnimations = new List<SpriteVideoData>();
  [Header("Match3 Items")]
  public Sprite mark_wild;
  public Sprite mark_scatter;
  public Sprite mark_1;
  public Sprite mark_2;
  public Sprite mark_3;
  public Sprite mark_4;

  public void Init()
  {
    foreach (SpriteVideoData animationData in this.extraAnimations)
    {
      // Sorts in place with a culture-aware string comparison, so frame numbers need zero padding:
      // frame_10 sorts before frame_2.
      animationData.spriteList.Sort((item1, item2) => item1.name.CompareTo(item2.name));
      // The Contains check stops a repeated Init from adding the same animation twice.
      if (!SpriteVideoCache.current.animations.Contains(animationData))
        SpriteVideoCache.current.animations.Add(animationData);
    }
  }
}
