/*
 * Runs the museum screen, where picking a game item shows that game on one of two alternating
 * exposition panels and slides the background to match. On Start, each item is bound to the entry
 * in Game.current.gameList with the same id, and game 1 is then shown. After that, clicks
 * alternate between the two panels: the idle panel loads the new game and slides in while the
 * shown one slides out. current_game_id and current_exposition_id record which game is shown and
 * on which panel. The next and previous buttons spring the item strip, and both the lobby button
 * and back press load the lobby scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Events;

public class ScreenMuseum : ScreenBase
{	
  public static ScreenMuseum current;
	public Sprite unlockedSprite;
  public Sprite lockedSprite;
  public UI2DSprite background;
  public MuseumExposition[] expositions;

  private int current_exposition_id = 0;

  [Space (10)]
  public UIScrollView scrollItems;
	public List<MuseumGameItem> items = new List<MuseumGameItem>();
  
  private int current_game_id = -1;

  public override void OnAwake()
  {
    current = this;
    // The handler is removed in OnDestroy, so the static event does not keep calling a destroyed
    // screen.
    MuseumGameItem.onMuseumItemClick += OnMuseumItemClick;
  }

  void OnDestroy()
  {
    MuseumGameItem.onMuseumItemClick -= OnMuseumItemClick;
  }

	void Start () 
	{
    foreach (MuseumGameItem item in items)
    {
      GameInfo gameInfo = Game.current.gameList.Find((GameInfo g) => { return g.id == item.id; });

      item.Init(gameInfo);
    }

    // current_game_id is still -1 here, so this call takes the first-display path with no slide.
    OnMuseumItemClick(1);    

    Transition.Set(false);
	}

  private void OnMuseumItemClick(int id)
  {
    // Clicking the game already shown does nothing.
    if (current_game_id == id)
    {
      return;
    }

    MuseumExposition nextExposition = expositions[GetNextExpositionId()];
    MuseumExposition oldExposition = expositions[current_exposition_id];

    // On the first display, the game loads straight into the visible panel and the background
    // tween starts and ends at the same x.
    if (current_game_id == -1)
    {
      oldExposition.LoadGame(id);

      oldExposition.expositionTitle.text = items.Find((MuseumGameItem g) => { return g.id == id; }).gameName;

      current_game_id = id;
      SetSelectionItem(id);

      ScrollBackground(id, id);
      return;
    }

    nextExposition.LoadGame(id);

    nextExposition.expositionTitle.text = items.Find((MuseumGameItem g) => { return g.id == id; }).gameName;

    ScrollBackground(current_game_id, id);

    // A higher id slides the new panel in from x 1280 and pushes the old one to -1280, while a
    // lower id mirrors both moves.
    if (id > current_game_id)
    {
      TweenPosition tp = TweenPosition.Begin(nextExposition.gameObject, 0.4f, new Vector2(0, -40));
			tp.from = new Vector2(1280, -40);
        
      TweenPosition tp2 = TweenPosition.Begin(oldExposition.gameObject, 0.4f, new Vector2(-1280, -40));
      tp2.from = new Vector2(0, -40);
    }
    else
    {
      TweenPosition tp = TweenPosition.Begin(nextExposition.gameObject, 0.4f, new Vector2(0, -40));
			tp.from = new Vector2(-1280, -40);
        
      TweenPosition tp2 = TweenPosition.Begin(oldExposition.gameObject, 0.4f, new Vector2(1280, -40));
      tp2.from = new Vector2(0, -40);
    }

    current_game_id = id;
    // This runs after both panels were picked, because it flips the toggle that
    // GetNextExpositionId reads.
    current_exposition_id = GetNextExpositionId();

    SetSelectionItem(id);
  }

  public void SetSelectionItem(int id)
  {
    foreach (MuseumGameItem g in items)
    {
      if (g.isEnable)
      {
        g.SetSelection(id);
      }
    }
  }

  private void ScrollBackground(int from, int to)
  {
    // Each id step moves the background 50.6 units left, so id 1 gives x 310 and id 3 gives 208.8.
    float start_background_pos_x = 310 - (50.6f * (from - 1));
    float end_background_pos_x = 310 - (50.6f * (to - 1));
    
    TweenPosition tp = TweenPosition.Begin(background.gameObject, 0.4f, new Vector2(start_background_pos_x, 36));
    tp.to = new Vector2(end_background_pos_x, 36);
  }

  private int GetNextExpositionId()
  {
    // Only indices 0 and 1 are ever used, so expositions needs at least two entries.
    return current_exposition_id == 0 ? 1 : 0;
  }

	public void OnNextClick () 
	{
    // A SpringPanel is added on first use, and enabling it springs the strip to the fixed target.
    SpringPanel sp = scrollItems.GetComponent<SpringPanel>();
    if (sp == null)
    {
      sp = scrollItems.gameObject.AddComponent<SpringPanel>();
    }

    sp.target = new Vector3(-748, 0, 0);
    sp.enabled = true;
	}

	public void OnPrevClick () 
	{
    SpringPanel sp = scrollItems.GetComponent<SpringPanel>();
    if (sp == null)
    {
      sp = scrollItems.gameObject.AddComponent<SpringPanel>();
    }

    sp.target = new Vector3(93, 0, 0);
    sp.enabled = true;
	}

  private void SetScrollItemsValue(float value)
  {
    
  }

	public void OnLobbyClick () 
	{
		Transition.Set(true);
    SceneManager.LoadScene("lobby");
	}

	public override void OnBackPress()
	{
		Transition.Set(true);
    SceneManager.LoadScene("lobby");
	}
}
