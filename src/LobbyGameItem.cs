/*
 * A lobby tile for one game that shows a lock, load or unlock icon. When clicked, it shows a
 * locked-game dialog, opens a cached game, or asks through a dialog to download the game. Init
 * works out the locked and loaded flags from the GameInfo and the cache, and UpdateStatus maps
 * them to an icon. Load runs two coroutines side by side: LoadGame downloads into the cache while
 * ShowLoadProgress polls the shared www field to draw a radial overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyGameItem : MonoBehaviour
{
    public int game_id;
    public int server_game_id;

    [Space(5)]
    public UI2DSprite statusSprite;

    [Space(5)]
    public bool isBuildin;

    [HideInInspector]
    public GameInfo info;

    private bool isUnlocked;
    private bool isLoaded;
    private WWW www;

    private GameObject progressObject;
    private UI2DSprite progressSprite;
    private UILabel progressText;



	public void Init(GameInfo info)
    {
        this.info = info;
        if (isBuildin)
        {
            isLoaded = true;
        }
        else
        {
            // A null info counts as not loaded; otherwise the cache alone decides.
            isLoaded = info == null ? false : GameCache.isGameCached(info);
        }

        // A null info is always treated as locked, so clicking it only shows the locked dialog.
        isUnlocked = info == null ? false : info.unlocked;

        if (info != null)
        {
            // Built-in status is only ever switched on here, so a flag already true on the info is
            // kept even when this item is not built in.
            info.built_in = this.isBuildin || info.built_in;
        }

        UpdateStatus();
    }

    private void UpdateStatus()
    {
        // Locked takes priority; an unlocked item shows the unlock icon once loaded and the load
        // icon otherwise.
        statusSprite.sprite2D = !isUnlocked ? LobbyScreen.current.lockSprite : isLoaded ? LobbyScreen.current.unlockSprite : LobbyScreen.current.loadSprite;
        statusSprite.MakePixelPerfect();
    }

	// Use this for initialization
	void Start () 
	{
	}

    public void OnClick()
    {
        
        if (!isUnlocked)
        {
            DialogManager.ShowDialog(EDialogType.GameIsLockedDialog);
            return;
        }

        if (isLoaded)
        {
            // The parent scroll view's position is stored on Game.current before the game is
            // loaded.
            Game.current.currentGameLobbyScrollPosition = GetComponentInParent<UIScrollView>().transform.localPosition;
            Game.current.LoadGame(info);
            return;
        }
        else
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            // The dialog receives the game info and this item under the keys "gameInfo" and
            // "lobbyItem".
            args.Add("gameInfo", info);
            args.Add("lobbyItem",this);
            DialogManager.ShowDialog(EDialogType.LoadGameDialog, args);
        }
    }

	public void Load()
	{
        // Input stays blocked for the whole download; LoadGame releases it whether the request
        // succeeded or failed.
        Transition.SetLockCollider(true);
        CreateProgress();
        StartCoroutine(LoadGame());
        StartCoroutine(ShowLoadProgress());
	}

    IEnumerator LoadGame()
    {
		www = new WWW(info.loadUrl);
        yield return www;
		// Only a download without an error is written to the cache; a failure is just logged, so
		// the later cache check leaves the item unloaded.
		if(www.error == null)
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
        // Runs until LoadGame sets www to null; then the cache decides whether the item is loaded.
        while (www != null)
        {
            if(progressSprite != null)
            {
                // The radial fill empties as the download grows: at progress 0.25 the fill is 0.75
                // and the label reads 25%.
                progressSprite.fillAmount = 1 - www.progress;
            }
            if(progressText != null)
            {
                progressText.text = string.Format("{0:0%}", www.progress);
            }
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(progressObject);
        isLoaded = GameCache.isGameCached(info);
        UpdateStatus();
    }

    void CreateProgress()
    {
        progressSprite = statusSprite.gameObject.AddChild<UI2DSprite>();
        progressObject = progressSprite.gameObject;
        progressObject.transform.localPosition = new Vector3(0f, 2f, 0f);
        progressSprite.sprite2D = LobbyScreen.current.progressSprite;
        progressSprite.type = UIBasicSprite.Type.Filled;
        progressSprite.fillDirection = UIBasicSprite.FillDirection.Radial360;
        progressSprite.fillAmount = 1f;
        progressSprite.depth = statusSprite.depth + 1;
        progressSprite.MakePixelPerfect();

        progressText = progressSprite.gameObject.AddChild<UILabel>();
        progressText.trueTypeFont = Game.current.defaultFont;
        progressText.fontSize = 20;
        progressText.text = "0%";
        progressText.depth = progressSprite.depth + 1;

        // While downloading, the status icon underneath the overlay switches to the unlock image.
        statusSprite.sprite2D = LobbyScreen.current.unlockSprite;
    }
}
