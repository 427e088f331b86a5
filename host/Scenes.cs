// The start: does Unity's part — the scenes as code: the first scene's persistent objects, the lobby,
// the museum, and the slot scene's place.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// The server address (no trailing slash) the start scene gives GameServer.
	public static string ServerUrl;

	public const int GameCount = 4;   // games/list holds game ids 1..4

	public static void Register()
	{
		Engine.RegisterScene("start", BuildStart);
		Engine.RegisterScene("lobby", BuildLobby);
		Engine.RegisterScene("museum", BuildMuseum);
		Engine.RegisterScene("slot", BuildSlot);
		RegisterBundles();
		Dialogs.Register();
	}

	/// The first scene: what lives for the whole run. Game keeps itself and its children
	/// (DontDestroyOnLoad); Transition, SoundManager and GameResourcesLoader keep themselves.
	static void BuildStart()
	{
		Game game = Build.Make<Game>("Game");
		game.AdsControllersObject.AddComponent<AdsController>();
		GameServer server = Build.Child<GameServer>(game, "GameServer");
		server.domain = ServerUrl;
		Build.Child<DialogManager>(game, "DialogManager");
		Build.Child<FacebookManager>(game, "FacebookManager");
		Build.Child<OtherGamesController>(game, "OtherGamesController");
		Build.Child<SpriteVideoCache>(game, "SpriteVideoCache");

		Transition transition = Build.Make<Transition>("Transition");
		Frames(transition.anim);
		SoundManager sound = Build.Make<SoundManager>("SoundManager");
		GameResourcesLoader loader = Build.Make<GameResourcesLoader>("GameResourcesLoader");

		// Game first: its Awake starts the event bus that the others listen on.
		Build.Activate(game.gameObject);
		Build.Activate(transition.gameObject);
		Build.Activate(sound.gameObject);
		Build.Activate(loader.gameObject);
	}

	static void BuildLobby()
	{
		LobbyScreen lobby = Build.Make<LobbyScreen>("Lobby");
		Build.Add<UILabel>(lobby.socialStatusLabel.gameObject);
		for (int id = 1; id <= GameCount; id++)
		{
			// Under the scroll view: a click stores the scroll position.
			LobbyGameItem item = Build.Child<LobbyGameItem>(lobby.scrollGames, "LobbyGameItem" + id);
			item.game_id = id;
			item.server_game_id = id;
			lobby.itemsList.Add(item);
		}
		// The older carousel lobby the code still offers: the games, then the other-games banners item.
		LobbyGameSelector selector = Build.Child<LobbyGameSelector>(lobby, "LobbyGameSelector");
		for (int id = 1; id <= GameCount; id++)
			OldItem(selector, "LobbyGameItem_old" + id).game_id = id;
		LobbyGameItem_old others = OldItem(selector, "OtherGamesItem");
		others.isOtherGames = true;
		others.other_games_id = 2;

		Counters(lobby);
		Dialogs.Localized(Build.Child<MenuControl>(lobby, "MenuControl"), "label", "BTN_MENU");

		IntoRoot(lobby);
		// The bonus buttons stay on screen beside the root, which full-screen dialogs hide (their
		// countdowns tick in coroutines, which a hidden object stops).
		BonusController bonus = Build.Child<BonusController>(lobby, "BonusController");
		Build.Add<UILocalize>(bonus.bonusText.gameObject);
		Build.Add<UIButton>(bonus.gameObject);
		DailyBonusController daily = Build.Child<DailyBonusController>(lobby, "DailyBonusController");
		Build.Add<UIButton>(daily.buttonSpin);
		Build.Activate(lobby.gameObject);
	}

	static LobbyGameItem_old OldItem(LobbyGameSelector selector, string name)
	{
		LobbyGameItem_old item = Build.Child<LobbyGameItem_old>(selector, name);
		Build.Add<UI2DSprite>(item.gameObject);   // the item's own picture, found in its Awake
		selector.itemsList.Add(item);
		return item;
	}

	static void BuildMuseum()
	{
		ScreenMuseum museum = Build.Make<ScreenMuseum>("Museum");
		museum.expositions = new MuseumExposition[] {
			Build.Child<MuseumExposition>(museum, "Exposition1"),
			Build.Child<MuseumExposition>(museum, "Exposition2") };
		for (int id = 1; id <= GameCount; id++)
		{
			MuseumGameItem item = Build.Child<MuseumGameItem>(museum.scrollItems, "MuseumGameItem" + id);
			item.id = id;
			museum.items.Add(item);
		}
		IntoRoot(museum);
		Build.Activate(museum.gameObject);
	}

	/// The slot scene: the HUD around the reels; SlotGame loads the game's pack (its reels) from the bundle.
	static void BuildSlot()
	{
		ScreenSlot screen = Build.Make<ScreenSlot>("Slot");
		SlotGame slot = Build.Child<SlotGame>(screen, "SlotGame");
		Object.DestroyImmediate(slot.resourcesPack.gameObject);   // the loaded pack takes its place
		// The line sprites wake before the lines that take them.
		LinesTexturesCache cache = Build.Child<LinesTexturesCache>(screen, "LinesTexturesCache");
		for (int id = 1; id <= Lines.Length; id++)
			cache.cache.Add(Build.Blank<Sprite>("line" + id));
		Build.Child<SlotLineController>(screen, "SlotLineController").jsonText = LinesJson();

		UISpinButton spin = Build.Child<UISpinButton>(screen, "SpinButton");
		Frames(spin.animation);
		AutoSpinSelector auto = Build.Child<AutoSpinSelector>(screen, "AutoSpinSelector");
		foreach (string count in new[] { "10", "25", "50", "100" })   // a count button's name is its count
			Build.Add<UIButton>(Build.Child(auto.panel.transform, count));

		// Bet and lines stay as they are through free spins: their buttons lock.
		foreach (GameBaseControl control in new GameBaseControl[] { Build.Child<BetControl>(screen, "BetControl"),
			Build.Child<LinesControl>(screen, "LinesControl"), Build.Child<MaxBetControl>(screen, "MaxBetControl") })
		{
			control.LockOnFreeSpins = true;
			Build.Add<UIButton>(Build.Child(control, "button"));
		}
		WinControl win = Build.Child<WinControl>(screen, "WinControl");
		FreeSpinsControl freeSpins = Build.Child<FreeSpinsControl>(screen, "FreeSpinsControl");
		freeSpins.freeSpinsCount.transform.SetParent(freeSpins.FreeSpinsPanel, false);   // the count is on the panel
		Counters(screen);
		Build.Child<ExtraPanelController>(screen, "ExtraPanelController");
		Build.Child<ExtraSymbolsControl>(screen, "ExtraSymbolsControl");
		// The double button doubles the win that WinControl shows.
		DoubleButtonControl dbl = Build.Child<DoubleButtonControl>(screen, "DoubleButtonControl");
		Object.DestroyImmediate(dbl.winControl.gameObject);
		dbl.winControl = win;
		// The side panels slide out one at a time; a panel is its controller's own object.
		GamePanelGroup panels = Build.Child<GamePanelGroup>(screen, "GamePanelGroup");
		BoostPanelController boostPanel = Build.Child<BoostPanelController>(panels, "BoostPanelController");
		Object.DestroyImmediate(boostPanel.panel);
		boostPanel.panel = boostPanel.gameObject;
		GamePanelController coinPanel = Build.Child<GamePanelController>(panels, "GamePanelController");
		Object.DestroyImmediate(coinPanel.panel);
		coinPanel.panel = coinPanel.gameObject;
		BoostLabels(boostPanel.content.transform, boostPanel.costTexts = new List<UILabel>(), boostPanel.valueTexts = new List<UILabel>());
		BoostControl boost = Build.Child<BoostControl>(screen, "BoostControl");
		BoostLabels(boost.panelBoost, boost.costTexts = new List<UILabel>(), boost.valueTexts = new List<UILabel>());
		Build.Child<MenuControl>(screen, "MenuControl");
		Build.Child<BackButtonControl>(screen, "BackButtonControl");

		IntoRoot(screen);
		// The slot plays on while full-screen dialogs (the map, bonus games) hide the root.
		slot.transform.SetParent(screen.transform, false);
		Build.Activate(screen.gameObject);
	}

	/// The coins, gems and experience counters of a screen.
	static void Counters(Component screen)
	{
		Money1Control money1 = Build.Child<Money1Control>(screen, "Money1Control");
		Frames(money1.iconAnimation, money1.buttonAnimation);
		Frames(Build.Child<Money2Control>(screen, "Money2Control").animation);
		Frames(Build.Child<ExperienceControl>(screen, "ExperienceControl").animation);
	}

	/// The three boosts' price and value labels.
	static void BoostLabels(Transform parent, List<UILabel> costs, List<UILabel> values)
	{
		for (int i = 1; i <= 3; i++)
		{
			costs.Add(Build.Child<UILabel>(parent, "cost" + i));
			values.Add(Build.Child<UILabel>(parent, "value" + i));
		}
	}

	/// Win lines, one a row index (0 top) per reel; line 1 is the middle row, 2 the top, 3 the bottom.
	static readonly string[] Lines = {
		"11111", "00000", "22222", "01210", "21012", "00122", "22100", "10001", "12221", "01110",
		"21112", "10121", "12101", "01010", "21212", "11011", "11211", "00200", "22022", "02020" };

	static string LinesJson()
	{
		List<string> lines = new List<string>();
		for (int i = 0; i < Lines.Length; i++)
			lines.Add("{\"number\":" + (i + 1) + ",\"cells\":[" + string.Join(",", Lines[i].ToCharArray()) + "]}");
		return "{\"x_positions\":[-428,-214,0,214,428],\"y_positions\":[220,0,-220],\"lines\":[" + string.Join(",", lines) + "]}";
	}

	/// The game packs inside the asset bundles "game1".."game4": a new pack each time a bundle is opened.
	static void RegisterBundles()
	{
		for (int id = 1; id <= GameCount; id++)
		{
			int gameId = id;
			Engine.RegisterBundle("game" + id, () => new Object[] { MakePack(gameId) });
		}
	}

	/// Symbols 1-8 (7 wild, 8 scatter), five reels of three rows (a fourth sprite waits above), a frame,
	/// blank sounds, the big and mega win dialogs (they close themselves) and the pay table.
	static GameObject MakePack(int gameId)
	{
		GameResourcesPack pack = Build.Make<GameResourcesPack>("GameResourcesPack" + gameId);
		pack.game_id = gameId;
		pack.game_name = "Game " + gameId;
		pack.frames = new[] { new FrameInfo { id = 1, frameSprite = Build.Blank<Sprite>("frame"), spriteBg = Build.Blank<Sprite>("frameBg") } };
		pack.symbols = new List<SymbolInfo>();
		for (int id = 1; id <= 8; id++)
		{
			SymbolInfo symbol = new SymbolInfo { id = id, normalSprite = Build.Blank<Sprite>("symbol" + id), activeFrameId = 1 };
			if (id == 7) { symbol.symbolType = ESymbolType.wild; symbol.activeAnimationType = EAnimationType.wild; }
			if (id == 8) { symbol.symbolType = ESymbolType.scatter; symbol.activeAnimationType = EAnimationType.scatter; }
			pack.symbols.Add(symbol);
		}
		foreach (EAnimationType type in new[] { EAnimationType.wild, EAnimationType.scatter })
		{
			SpriteVideoData animation = new SpriteVideoData { name = type.ToString(), animationType = type };
			animation.spriteList.Add(Build.Blank<Sprite>(type + "_frame"));
			pack.extraAnimations.Add(animation);
		}

		pack.reelsContainer = new UIReel[5];
		for (int r = 0; r < 5; r++)
		{
			UIReel reel = Build.Child<UIReel>(pack, "Reel" + r);
			reel.id = r;
			reel.transform.localPosition = new Vector3(214 * (r - 2), -220, 0);
			reel.start_pos = new Vector3(0, 660, 0);
			reel.finish_pos = new Vector3(0, -220, 0);
			reel.symbols = new UISymbol[4];
			for (int k = 0; k < 4; k++)
			{
				reel.symbols[k] = Build.Child<UISymbol>(reel, "Symbol" + k);
				reel.symbols[k].transform.localPosition = new Vector3(0, 220 * k, 0);
				reel.symbols[k].symbol = pack.symbols[0];
			}
			pack.reelsContainer[r] = reel;
		}

		// Dialog prefabs of their own, not children of the pack.
		Object.DestroyImmediate(pack.bigWinPrefab);
		Object.DestroyImmediate(pack.megaWinPrefab);
		Object.DestroyImmediate(pack.payTablePrefab);
		pack.bigWinPrefab = Prefab(Build.Make<MegaWinDialog>("BigWin"));
		pack.megaWinPrefab = Prefab(Build.Make<MegaWinDialog>("MegaWin"));
		UIPayTable payTable = Build.Make<UIPayTable>("PayTable");
		payTable.pages = new[] { Build.NewObject("Page1", payTable.transform).transform, Build.NewObject("Page2", payTable.transform).transform };
		foreach (Transform page in payTable.pages)   // a page's payouts text
			Build.Child<UILabel>(page, "label").text = page.name;
		pack.payTablePrefab = Prefab(payTable);
		return pack.gameObject;
	}

	static GameObject Prefab(Component root)
	{
		Engine.MakePrefab(root.gameObject);
		return root.gameObject;
	}

	/// A sprite animation plays at least one frame.
	public static void Frames(params SpriteAnimation[] animations)
	{
		foreach (SpriteAnimation a in animations)
			a.spriteList.Add(Build.Blank<Sprite>(a.name + "_frame"));
	}

	/// The screen's content goes under its currentRoot, which full-screen dialogs hide.
	static void IntoRoot(ScreenBase screen)
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in screen.transform)
			if (child != screen.currentRoot) children.Add(child);
		foreach (Transform child in children)
			child.SetParent(screen.currentRoot, false);
	}
}
