// The start: does Unity's part — the scenes as code: the first scene's persistent objects, the lobby,
// the museum, and the slot scene's place.
using System.Collections.Generic;
using UnityEngine;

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

		BonusController bonus = Build.Child<BonusController>(lobby, "BonusController");
		Build.Add<UILocalize>(bonus.bonusText.gameObject);
		Build.Add<UIButton>(bonus.gameObject);

		DailyBonusController daily = Build.Child<DailyBonusController>(lobby, "DailyBonusController");
		Build.Add<UIButton>(daily.buttonSpin);

		Money1Control money1 = Build.Child<Money1Control>(lobby, "Money1Control");
		Frames(money1.iconAnimation, money1.buttonAnimation);
		Money2Control money2 = Build.Child<Money2Control>(lobby, "Money2Control");
		Frames(money2.animation);
		ExperienceControl experience = Build.Child<ExperienceControl>(lobby, "ExperienceControl");
		Frames(experience.animation);
		Build.Child<MenuControl>(lobby, "MenuControl");

		IntoRoot(lobby);
		Build.Activate(lobby.gameObject);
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

	/// The slot scene: filled with the game packs (another part of the work).
	static void BuildSlot()
	{
	}

	/// The game packs inside the asset bundles "game1".."game4" (another part of the work).
	static void RegisterBundles()
	{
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
