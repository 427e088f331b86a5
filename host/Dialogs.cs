// The start: does Unity's part — the dialog prefabs, registered as the resources "Dialogs/<EDialogType name>"
// that DialogManager.ShowDialog loads.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Dialogs
{
	// EDialogType names that no class of the game fills: PayoutsDialog, BigWinDialog (the
	// game pack's), ArtibusInterstitialDialog.
	// UIPayTable is the game pack's pay table (ShowCustomDialog), not a resource.
	public static void Register()
	{
		Add<BuyDialog>(d =>
		{
			Build.Add<UILabel>(d.headerText.gameObject);
			Object.DestroyImmediate(d.scaleObject);   // the dialog sizes its frame through a RectTransform
			d.scaleObject = Build.NewObject("scaleObject", d.transform, typeof(RectTransform));
			Build.Add<BuyLineDialog>(d.blankItem.gameObject);
		});
		Add<ArtefactDialog>();
		Add<ConfirmExitExtraGame>();
		Add<DialogBoxGame>(d =>
		{
			for (int i = 1; i <= 6; i++)
			{
				GameObject box = Build.Child(d, "box" + i);
				Build.Add<UIButton>(box);
				Scenes.Frames(Build.Child<SpriteAnimation>(box.transform, "open"));
				d.boxes.Add(box);
				d.glows.Add(Build.Child<UI2DSprite>(d, "glow" + i));
			}
			Build.Child<UI2DSprite>(d.prizeContent, "icon");
			Build.Child<UILabel>(d.prizeContent, "count");
		});
		Add<DialogCoinGame>(d =>
		{
			d.coins = new System.Collections.Generic.List<CoinObject>();
			d.slots = new System.Collections.Generic.List<PrizeSlotObject>();
			for (int i = 1; i <= 5; i++)
			{
				GameObject coin = Build.Child(d, "coin" + i);
				coin.AddComponent<UI2DSprite>();
				d.coins.Add(Build.Add<CoinObject>(coin));
			}
			for (int i = 1; i <= 10; i++)
			{
				PrizeSlotObject slot = Build.Child<PrizeSlotObject>(d, "slot" + i);
				Build.Child<UI2DSprite>(slot, "hat");
				d.slots.Add(slot);
			}
			foreach (GameObject inner in new[] { d.startDialog, d.riskDialog, d.looseDialog, d.collectDialog })
			{
				Build.Add<InGameDialog>(inner);
				inner.SetActive(false);
			}
			// The result windows hold their texts and buttons.
			d.winLabel.transform.SetParent(d.collectDialog.GetComponent<InGameDialog>().scaleObject.transform, false);
			foreach (Component c in new Component[] { d.looseLabel, d.againButton, d.againCostLabel })
				c.transform.SetParent(d.looseDialog.GetComponent<InGameDialog>().scaleObject.transform, false);
		});
		Add<EarnedVideoRewardDialog>();
		Add<ErrorDialog>(d => Build.Add<UILocalize>(d.descrText.gameObject).key = "TEXT_ERROR");   // its text outside debug builds
		Add<ExtraShopDialog>();
		Add<FBRatingDialog>(d =>
		{
			Build.Child<UILabel>(d.friendsTab, "label");
			Build.Child<UILabel>(d.ratingTab, "label");
			// A row's clones go beside the blank row, in the grid of its tab.
			d.friendGrid.transform.SetParent(d.friendsGroup, false);
			d.friendBlank.transform.SetParent(d.friendGrid.transform, false);
			d.ratingGrid.transform.SetParent(d.ratingGroup, false);
			d.ratingBlank.transform.SetParent(d.ratingGrid.transform, false);
		});
		Add<FirstDoubleDialog>();
		Add<GameIsLockedDialog>();
		Add<GotBonusDialog>();
		Add<LanguageSelectorDialog>(d =>
		{
			// One toggle per language of the localization table, its label the language's name.
			string table = Path.Combine(Engine.ResourcesFolder, "Localization.csv");
			foreach (string language in File.ReadLines(table).First().Split(',').Skip(1))
			{
				GameObject item = Build.Child(d, language);
				Build.Add<UIToggle>(item).group = 1;
				Build.Child<UILabel>(item.transform, "label").text = language;
				Build.Child<UI2DSprite>(item.transform, "flag");
				d.items.Add(item);
			}
			Localized(d, "header", "TEXT_HEADER_LANGUAGE");
		});
		Add<LevelUpDialog>(d => Build.Add<UILabel>(d.locale.gameObject));
		Add<LoadGameDialog>();
		Add<Mach3Dialog>(d =>
		{
			d.wonResultDialog.gameObject.SetActive(false);
			d.rulesDialog.gameObject.SetActive(false);
			foreach (UILabel label in new[] { d.coinsText, d.scatterText, d.wildText })
				label.transform.SetParent(d.wonResultDialog.scaleObject.transform, false);
			Build.Child<UIMatchDesk>(d, "MatchDesk");
		});
		Add<MapDialog>(d =>
		{
			// One map point per game, joined by the path the line draws.
			d.ui_line.line.points = new Vector3[Scenes.GameCount];
			d.ui_line.line.segments_per_line = new int[Scenes.GameCount - 1];
			d.ui_line.line.tangents = new Vector3[(Scenes.GameCount - 1) * 2];
			for (int i = 0; i < Scenes.GameCount; i++)
			{
				Vector3 p = new Vector3(-300 + 200 * i, (i % 2) * 100, 0);
				MapObject point = Build.Child<MapObject>(d.mapTransform, "MapObject" + (i + 1));
				point.id = i + 1;
				point.transform.localPosition = p;
				d.mapObjects.Add(point);
				d.ui_line.line.points[i] = p;
				if (i == 0) continue;
				d.ui_line.line.segments_per_line[i - 1] = 10;
				d.ui_line.line.tangents[i * 2 - 2] = d.ui_line.line.points[i - 1] + new Vector3(50, 0, 0);
				d.ui_line.line.tangents[i * 2 - 1] = p - new Vector3(50, 0, 0);
			}
		}, EDialogType.MapDialog);   // its GetDialogType answers invalid
		Add<MegaWinDialog>();
		Add<MenuDialog>(d =>
		{
			Build.Child<UILabel>(d.buttonLogout, "label");
			// The buttons' captions; settings and language are buttons without a field.
			Localized(d.buttonQuit, "label", "BTN_MENU_QUIT");
			Localized(d.buttonPayouts, "label", "BTN_MENU_PAYOUTS");
			Localized(d.buttonLobby, "label", "BTN_MENU_LOBBY");
			Localized(Build.Child(d, "buttonSettings").transform, "label", "BTN_MENU_SETTINGS");
			Localized(Build.Child(d, "buttonLanguage").transform, "label", "BTN_MENU_LANGUAGE");
		});
		Add<NewGameUnlockedDialog>();
		// The sprites of the resource "gameicons" that it looks its icon up in, one a game.
		for (int id = 1; id <= Scenes.GameCount; id++)
			Engine.RegisterResource("gameicons/game_" + id + "_short", Build.Blank<Sprite>("game_" + id + "_short"));
		Add<SettingsDialog>(d => Localized(d, "header", "TEXT_HEADER_SETTINGS"));
		Add<OtherGameDialog>();
		Add<RateUsDialog>();
		// No EDialogType names it: SlotGame loads it by its own name.
		Engine.RegisterResource("Dialogs/PromotionDialog", Build.Make<PromotionDialog>("PromotionDialog").gameObject);
		Add<WheelResultDialog>();
	}

	/// A label whose UILocalize shows the key's text, as a prefab's caption has.
	public static UILabel Localized(Component parent, string name, string key)
	{
		UILabel label = Build.Child<UILabel>(parent, name);
		label.gameObject.AddComponent<UILocalize>().key = key;
		return label;
	}

	static void Add<T>(Action<T> setup = null, EDialogType type = EDialogType.invalid) where T : DialogBase
	{
		T dialog = Build.Make<T>(typeof(T).Name);
		if (setup != null) setup(dialog);
		if (type == EDialogType.invalid) type = dialog.GetDialogType();
		Engine.RegisterResource("Dialogs/" + type, dialog.gameObject);
	}
}
