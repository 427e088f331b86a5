/*
 * An item on a circular game carousel placed by LobbyGameSelector. Its angle, kept in (-180, 180],
 * drives position, scale, fade, tilt and clickability; only items within 2 degrees of ±180
 * respond. Init sets lock and loaded state from GameInfo and the cache unless the item is the
 * other-games entry, which opens a separate chooser instead. Drags and presses are forwarded to
 * the selector singleton. Load runs LoadGame and ShowLoadProgress side by side, sharing the www
 * field to drive a horizontal progress bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyGameItem_old : MonoBehaviour 
{
    public int game_id;
    [Range(1, 2)]
    public int other_games_id = 1;
    
    public bool isOtherGames;

    [Space(10)]
    public bool isBuildin;

    [Space(10)]
	private float m_currentAngle;
    private bool interactable = false;

    internal UI2DSprite sprite;
    public UI2DSprite lockSprite;
    internal GameInfo info;
 
    private bool isUnlocked;
    private bool isLoaded;
    private WWW www;
    
    private GameObject progressObject;
    private UI2DSprite progressSprite;

    private Vector3 m_currentRotation = Vector3.zero;

	/// <summary>
	/// Every assignment normalises the angle, recomputes clickability and reapplies scale, fade and
	/// tilt, so setting the angle alone updates the item's look.
	/// </summary>
	public float currentAngle
	{
		get{return m_currentAngle;}
		set
		{
			m_currentAngle = normalizeAngle(value);
            interactable = Mathf.Abs(m_currentAngle) > 178;
            SetScale();
		}
	}

    private void Awake()
    {
        sprite = this.GetComponent<UI2DSprite>();
    }

    public void Init(GameInfo info)
    {
        this.info = info;
        // The other-games entry skips this block, so isLoaded and isUnlocked stay false; it is
        // drawn grey with the lock image.
        if (!isOtherGames)
        {
            if (info != null)
            {
                info.built_in = this.isBuildin;
            }
            isLoaded = isBuildin ? true : info == null ? false : GameCache.isGameCached(info);
            isUnlocked = info == null ? false : info.unlocked;
        }

		sprite.color = !isUnlocked ? Color.gray : Color.white;

		if(lockSprite != null)
		{
            // An unlocked, loaded item gets a null sprite, so no overlay icon shows.
            lockSprite.sprite2D = !isUnlocked ? LobbyScreen.current.lockSprite : isLoaded ? null : LobbyScreen.current.loadSprite;
		}	
	}

    public void SetScale()
    {
        float absAngle = Mathf.Abs(m_currentAngle);
        if(absAngle < 130)
        {
            sprite.alpha = 0f;
        }
        else if (absAngle <=170)
        {
            // Fades in between 130 and 170 degrees, e.g. 150 gives alpha 0.5; above 170 it is 1.
            sprite.alpha = (absAngle - 130) / 40;
        }
        else
        {
            sprite.alpha = 1f;
        }

        // This check runs after the fade and can override it, forcing alpha back to 0.
        if (absAngle < 90)
        {
            transform.localScale = Vector2.zero;
            sprite.alpha = 0f;
        }
        else if (absAngle <= 180)
        {
            // Scale is cos(180 - absAngle), so 180 gives 1 and 120 gives 0.5; below 90 the item is
            // hidden.
            transform.localScale = Vector2.one * Mathf.Cos((180f - absAngle) * Mathf.PI / 180);
        }

        SetRotation();
    }

    public void SetRotation()
    {
        float absAngle = Mathf.Abs(m_currentAngle);
        m_currentRotation.y = 0;
        // The tilt direction follows the angle's sign; an angle of exactly 0 counts as negative.
        float side = m_currentAngle > 0 ? 1 : -1;
        // From 130 to 160 degrees the tilt is a fixed 30; from 160 to 180 it eases back to 0, e.g.
        // 170 gives 15.
        if (absAngle < 130)
        {
            m_currentRotation.y = 0;
        }
        else if(absAngle <= 160)
        {
            m_currentRotation.y = 30 * side;
        }
        else if (absAngle <= 180)
        {
            m_currentRotation.y = 30 * side * (1 - (absAngle - 160) / 20);
        }

        transform.localEulerAngles = m_currentRotation;
    }

    public void SetItemOrdering(int order)
    {
        // The lock icon is drawn one step above its item; the selector spaces orders by 2, so each
        // item and its icon get their own depths.
        sprite.depth = order;
		if(lockSprite != null){
			lockSprite.depth = order + 1;
		}
    }

    public void UpdateItemPosition(float x, float z, float r, float r_coeff)
    {
        // x follows the sine and z the cosine, with z stretched by r_coeff into an ellipse. With x
        // 0, z 1200, r 1200 and r_coeff 2, an angle of 180 gives (0, 0, -1200) and 90 gives (1200,
        // 0, 1200).
        float _x = x + r * Mathf.Sin(currentAngle * Mathf.PI / 180);
        float _z = z + r_coeff * r * Mathf.Cos(currentAngle * Mathf.PI / 180);
        transform.localPosition = new Vector3(_x, 0, _z);
    }

	private float normalizeAngle(float angle)
	{
		// Adds or removes whole turns until the angle lies in (-180, 180]: 190 becomes -170 and
		// -180 becomes 180.
		float t = angle;
		while (t <= -180) t = t + 360;
		while(t > 180) t = t - 360;

		return t;
	}



	public void OnClick()
	{
        // Game items need to be unlocked and near ±180; the other-games entry below needs neither.
        if (isUnlocked && !isOtherGames && interactable)
        {
            EventAggregator.CallEvent(ESlotEvent.SlotEventButtonClick);
			if (isLoaded)
			{
                // A cached game is opened by making it the current game and switching to the
                // "slot" scene.
                Game.current.currentGame = info;
                Game.current.LoadScene("slot");
			}
			else
			{
                Dictionary<string, object> args = new Dictionary<string, object>();
				args.Add("gameInfo",info);
                args.Add("lobbyItem",this);
				DialogManager.ShowDialog(EDialogType.LoadGameDialog,args);
			}
        }

		
        if (isOtherGames)
        {
            EventAggregator.CallEvent(ESlotEvent.SlotEventButtonClick);
            OtherGamesController.current.Show(other_games_id);
        }
	}

	public void OnDrag(Vector2 v)
	{
		LobbyGameSelector.instance.OnDrag(v);
	}

	public void OnPress(bool pressed)
	{
	        LobbyGameSelector.instance.OnPress(pressed);
	}
	
	public string GetIconUrl()
	{
		if (isOtherGames)
		{
            return (Application.isEditor ? "file://" : string.Empty) + Application.streamingAssetsPath + "/LobbyIcons/other_games";
		}
		
        return (Application.isEditor ? "file://" : string.Empty) + Application.streamingAssetsPath + "/LobbyIcons/" + game_id;
	}
	
	public string GetIconAssetName()
	{
		if (isOtherGames)
		{
			return "assets/LobbyIcons/other_games.png";
		}
		return "assets/LobbyIcons/"+game_id.ToString()+".png";
	}

    public void Load()
    {
        Transition.SetLockCollider(true);
        StartCoroutine(LoadGame());
        StartCoroutine(ShowLoadProgress());
    }

    IEnumerator LoadGame()
    {
        www = new WWW(info.loadUrl);
        yield return www;
        if (www.error == null)
        {
            GameCache.SaveGame(info, www.bytes);
        }
        else
        {
            Debug.LogWarning("LOAD ERROR = " + www.error);
        }
        www.Dispose();
        www = null;
        Transition.SetLockCollider(false);
    }

    IEnumerator ShowLoadProgress()
    {
        CreateProgress();
        while (www != null)
        {
            // The bar fills as the download grows, from 0 up to 1.
            progressSprite.fillAmount = www.progress;
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(progressObject);
        isLoaded = GameCache.isGameCached(info);
        // CreateProgress hid the lock icon; it stays hidden after a successful download and
        // reappears if the game is still not cached.
        lockSprite.enabled = !isLoaded;
    }

    void CreateProgress()
    {
        lockSprite.enabled = false;

        UI2DSprite bg = this.gameObject.AddChild<UI2DSprite>();
        progressObject = bg.gameObject;
        progressObject.transform.localPosition = new Vector3(0f, 236f, 0f);
        bg.MakePixelPerfect();

        progressSprite = progressObject.AddChild<UI2DSprite>();
        progressSprite.sprite2D = LobbyScreen.current.progressSprite;
        progressSprite.MakePixelPerfect();
        progressSprite.type = UIBasicSprite.Type.Filled;
        progressSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
        progressSprite.fillAmount = 0f;        
    }
}
