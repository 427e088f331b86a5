/*
 * Runs a pick-one-box bonus game. Init maps award entries from the server JSON onto the boxes and
 * starts a glow that cycles across them. Picking a box stops the glow, locks every box and starts
 * two timed coroutines: one reveals the chosen prize and then the rest, the other plays an opening
 * animation. Once all prizes are shown, the choice is posted to the server. The reply updates the
 * player and slot state, may start free spins, and closes the dialog, whose CloseDialog signals
 * the end of the bonus game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogBoxGame : DialogBase
{
	/// <summary>
	/// Boxes in order: index 0 gets award "1" and index 5 gets award "6".
	/// </summary>
	public List<GameObject> boxes = new List<GameObject>();

	public List<UI2DSprite> glows = new List<UI2DSprite>();
	/// <summary>
	/// Keyed by box object, so OnBoxSelect finds the prize from the clicked sender.
	/// </summary>
	public Dictionary<GameObject, BoxPrize> prizes = new Dictionary<GameObject, BoxPrize>();

	private string gameName = string.Empty;

	public Sprite spriteCoin;
	public Sprite spriteGem;
	public Sprite spriteBonus;
	public Sprite spriteWild;

	public Sprite spriteScatter;
	public Sprite spriteFreeSpins;

    [Space(10)]
    public Transform prizeContent;

    private bool glow = true;
    
    private BoxPrize selectedBoxPrize;

    private GameObject selectedBox;
    public GameObject openBoxAnimation;

    [Space(10)]
    public AudioClip soundBoxSelect;
    public AudioClip soundOtherBoxes;

	public override EDialogType GetDialogType()
	{
		return EDialogType.BonusGameBoxes;
    }

    public override void Init (Dictionary<string, object> parameters)
	{
		JSON json = (JSON)parameters["json"];
		
		gameName = json.ToString("game");
		
		JSON awards = json.ToJSON("awards");
		// Award keys "1" to "6" fill boxes[0] to boxes[5]. ShowPrizes later looks up every box, so
		// each box needs an entry, and boxes needs at least six items.
		for (int i = 1; i <= 6; i++)
		{
			if (awards.fields.ContainsKey(i.ToString()))
			{
				prizes.Add(boxes[i-1], new BoxPrize(i, awards.ToJSON(i.ToString())));
			}
		}
		
		//tech data
		prizeContent.gameObject.SetActive(false);

	    // The glow keeps running until OnBoxSelect clears glow.
	    StartCoroutine("GlowBoxes");
    }

	IEnumerator GlowBoxes()
	{
		int cnt = 0;
		// Lights one glow at a time every 0.2 seconds: with six glows the index runs 0 to 5 and
		// wraps to 0. Once glow is false, every glow is switched off.
		while (gameObject && glow)
		{
			for (int i = 0; i < glows.Count; i ++)
			{
				glows[i].enabled = i == cnt;
			}
			
			yield return new WaitForSeconds(0.2f);
			cnt++;
			if (cnt >= glows.Count)
			{
				cnt = 0;
			}
		}

	    for (int i = 0; i < glows.Count; i++)
	    {
	        glows[i].enabled = false;
	    }

	    yield return 0;
	}
	
	public override bool OnBackPress()
	{
		// Returns false without hiding, so back press does nothing during the game.
		return false;
	}

	public void OnBoxSelect (GameObject sender)
	{
		// Disabling every button lets only one pick through.
		glow = false;
		for (int i = 0; i < boxes.Count; i++)
        {
            boxes[i].GetComponent<UIButton>().isEnabled = false;
        }
        
        selectedBox = sender;
	    selectedBoxPrize = prizes[sender];
	    
		// Both coroutines run side by side: the chosen prize shows at 0.5 seconds, the opening
		// animation at 1 second, the other prizes at 3.5 seconds and the server request at 4.5
		// seconds.
		StartCoroutine(ShowPrizes());
		StartCoroutine(WaitAndAnimate(sender));
	}

	IEnumerator WaitAndAnimate(GameObject parent)
    {
        yield return new WaitForSeconds(1f);
        
        GameObject go = Instantiate(openBoxAnimation);
        
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3 (0f, 80f, 0f);
        go.transform.localEulerAngles = new Vector3 (-88f, 179f, 179f);
        go.transform.localScale = Vector3.one;

        // The animation is parented to the chosen box and removed after 3 seconds.
        Destroy(go, 3f);
    }
    
    IEnumerator ShowPrizes ()
	{
		yield return new WaitForSeconds(0.5f);
		
        GameSound.PlayFX(soundBoxSelect);
		ShowSinglePrize(true, selectedBox);
        
        yield return new WaitForSeconds(3f);
        
        GameSound.PlayFX(soundOtherBoxes);

		foreach (GameObject box in boxes)
		{
			if (box != selectedBox)
			{
				ShowSinglePrize(false, box);
			}
        }

        yield return new WaitForSeconds(1f);

		Dictionary<string, object> parameters = new Dictionary<string, object>();

		parameters.Add("game", gameName);
        // The choice sent is the award number, 1 to 6, not the box index.
        parameters.Add("choice", prizes[selectedBox].id);
        parameters.Add("game_id", Game.current.currentGame.game_id);

        GameServer.current.Request("games/bonus_choice", "POST", parameters, OnChois);
    }

    private void ShowSinglePrize(bool isSelected, GameObject box)
	{
		BoxPrize boxPrize = prizes[box];
		
		SpriteAnimation anim = box.GetComponentInChildren<SpriteAnimation>();
		anim.Play();
		
		// prizeContent is an inactive template; each reveal clones it, parents it to the box and
		// grows it from the box centre.
		Transform cloned = Instantiate(prizeContent);
		cloned.gameObject.SetActive(true);
		UI2DSprite prizeIconSprite = cloned.GetComponentInChildren<UI2DSprite>();
		UILabel prizeLabel = cloned.GetComponentInChildren<UILabel>();
        cloned.SetParent(box.transform);
        
		cloned.localPosition = Vector2.zero;
		cloned.localScale = Vector2.zero;
		
		// A currency type with no case keeps the template's icon.
		switch (boxPrize.currencyType)
		{
		case ECurrencyType.coin:
			prizeIconSprite.sprite2D = spriteCoin;
			break;
		case ECurrencyType.gem:
			prizeIconSprite.sprite2D = spriteGem;
			break;
		case ECurrencyType.bonus:
			prizeIconSprite.sprite2D = spriteBonus;
			break;
		case ECurrencyType.wild:
			prizeIconSprite.sprite2D = spriteWild;
			break;
		case ECurrencyType.scatter:
			prizeIconSprite.sprite2D = spriteScatter;
			break;
		case ECurrencyType.free_spins:
			prizeIconSprite.sprite2D = spriteFreeSpins;
			break;
		}

        prizeIconSprite.MakePixelPerfect();
		
		prizeLabel.text = boxPrize.count.ToString();
		
		if (isSelected)
		{
			prizeLabel.color = new Color32(100, 255, 0, 255);
			prizeLabel.fontSize = 50;
		}
		
		TweenPosition.Begin(cloned.gameObject, 0.5f, new Vector2(0,110f));
		// The chosen prize rises to 110 and grows to 1.4 scale, in green at font size 50; the
		// others reach scale 1.
		TweenScale.Begin(cloned.gameObject, 0.5f, Vector2.one*(isSelected ? 1.4f : 1f));
	}

	void OnChois (RequestData req)
	{
		if (req.isSuccess)
		{
            StartCoroutine(WaitAndCloseDialog(req.Result));
        }
        else
        {
            // On failure the dialog closes without applying any result.
            HideDialog();
        }
    }
	
	IEnumerator WaitAndCloseDialog(JSON jsonData) 
	{
		yield return new WaitForSeconds(1f);

        if (jsonData.fields.ContainsKey("player"))
        {
            Player.UpdatePlayer(jsonData.ToJSON("player"));
        }

        if (jsonData.fields.ContainsKey("state"))
        {
            SlotGame.current.ParseGameState(jsonData.ToJSON("state"));
        }
        
        // Queue resume is raised first. Free spins start only when the chosen prize was free
        // spins, using its count.
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
	    if (selectedBoxPrize != null && selectedBoxPrize.currencyType == ECurrencyType.free_spins)
	    {
            EventAggregator.CallEvent(ESlotEvent.SlotEventStartFreeSpins, new MessageStartFreeSpins(selectedBoxPrize.count));
        }

        HideDialog();
    }

    public override void CloseDialog()
    {
		// Raised before destruction, on both the success and the failure path.
		EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame);
    	base.CloseDialog();
    }
}

public class BoxPrize
{
	public int id;
	public int count;
	public ECurrencyType currencyType;

	public BoxPrize(int id, JSON json)
	{
		this.id = id;

		// Each key present overwrites the one before, so with several keys the later check wins,
		// free_spins last. With none, count stays 0 and the type keeps its enum default.
		if (json.fields.ContainsKey("money1"))
		{
			currencyType = ECurrencyType.coin;
			count = json.ToInt("money1");
		}

		if (json.fields.ContainsKey("money2"))
		{
			currencyType = ECurrencyType.gem;
			count = json.ToInt("money2");
		}

		if (json.fields.ContainsKey("bonus"))
		{
			currencyType = ECurrencyType.bonus;
			count = json.ToInt("bonus");
		}

		if (json.fields.ContainsKey("wild"))
		{
			currencyType = ECurrencyType.wild;
			count = json.ToInt("wild");
		}

		if (json.fields.ContainsKey("scatter"))
		{
			currencyType = ECurrencyType.scatter;
			count = json.ToInt("scatter");
		}

		if (json.fields.ContainsKey("free_spins"))
		{
			currencyType = ECurrencyType.free_spins;
			count = json.ToInt("free_spins");
		}
	}
}
