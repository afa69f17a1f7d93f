/*
 * Registers the five level builders with Engine by name and defines three of them here: Splash,
 * Load and the main menu, while Arena.cs builds Game and Tutorial. Load makes the Statics object
 * that carries Unlocks, Achievements and the Game Center and StoreKit managers. Menu builds every
 * panel and window of the main menu, and all of their buttons and lists send to one MainMenu
 * object.
 */
using UnityEngine;
using static Build;

// The five levels in build order, each made in code with the objects its scripts find or are handed.
public static partial class Levels
{
	public static void Register()
	{
		// Registration order is the level order, so Begin's LoadLevel(0) loads Splash.
		Engine.AddLevel("Splash", Splash);
		Engine.AddLevel("Load", Load);
		Engine.AddLevel("MainMenu", Menu);
		Engine.AddLevel("Game", Game);
		Engine.AddLevel("Tutorial", Tutorial);
	}

	static Vector3 V(float x, float y)
	{
		return new Vector3(x, y, 0);
	}

	static void Splash()
	{
		GameObject g = Make("Splash");
		g.AddComponent<Splash>().splashImage = g.AddComponent<GUITexture>();
	}

	static void Load()
	{
		GameObject statics = Make("Statics");
		Unlocks unlocks = statics.AddComponent<Unlocks>();
		// Four upgrades, each up to level 3, with three costs apiece to match that maxLevels.
		unlocks.maxLevels = new[] { 3, 3, 3, 3 };
		unlocks.unlockCosts = new Costs[4];
		unlocks.unlockInfos = new UnlockInfo[4];
		// The rows run Capacity, Stability, Endurance, Save Time, the same order as the store's
		// buttons, and each lands at the same index as its costs.
		string[,] infos = { { "Capacity", "Carry more people at once." }, { "Stability", "A steadier, slower chopper." }, { "Endurance", "People stay afloat longer." }, { "Save Time", "Pull people up faster." } };
		for (int i = 0; i < 4; ++i)
		{
			unlocks.unlockCosts[i] = new Costs { costs = new[] { 100, 300, 600 } };
			unlocks.unlockInfos[i] = new UnlockInfo { name = infos[i, 0], description = infos[i, 1] };
		}
		Achievements achievements = statics.AddComponent<Achievements>();
		achievements.achieveIDs = new[] { "TIMETRAVEL", "LASTSECOND", "FULLUPGRADE", "GREATSCORE", "MILLIONARE" };
		unlocks.achievements = achievements;
		statics.AddComponent<GameCenterManager>();
		statics.AddComponent<StoreKitManager>();
		Make("LoadMain").AddComponent<LoadMain>();
	}

	static void Menu()
	{
		Transform ui = UIRoot();
		GameObject m = Make("MainMenu");
		MainMenu menu = m.AddComponent<MainMenu>();
		menu.coinsText = Label("Coins", ui, -170, 140);

		Transform main = Make("MainPanel", ui).transform;
		// The main panel starts on screen and slides to x -600, off the left of the 480-wide
		// screen. The options start 400 up, the store 600 right and the upgrade window 400 down,
		// and each of those slides to the centre.
		menu.mainMoveScript = Slide(main.gameObject, V(0, 0), V(-600, 0), m, "MainAnimationDone");
		menu.highScoreText = Label("HighScore", main, 0, 100);
		menu.mainDisableButtons = new[] { Button("Play", main, 0, 40, m, "PlayClicked"), Button("Options", main, 0, 0, m, "OptionsClicked"), Button("Store", main, 0, -40, m, "StoreClicked"), Button("Tutorial", main, 0, -80, m, "TutorialClicked") };

		Transform options = Make("OptionsPanel", ui).transform;
		menu.optionsMoveScript = Slide(options.gameObject, V(0, 400), V(0, 0), m, "OptionsAnimationDone");
		menu.soundList = List("Sound", options, 60, m, "SoundChanged", "On", "Off");
		// The three difficulty items match the three entries in Game's per-difficulty arrays. Both
		// lists start on their first item.
		menu.difficultyList = List("Difficulty", options, 20, m, "DifficultyChanged", "Easy", "Normal", "Hard");
		menu.optionsDisableButtons = new[] { Button("Credits", options, 0, -30, m, "CreditsClicked"), Button("OptionsDone", options, 0, -80, m, "OptionsDoneClicked") };

		// Pop windows start at scale zero, so Program counts neither them nor their children as on
		// screen until they grow.
		menu.creditsScaleScript = Pop("CreditsWindow", ui, m, "CreditsScaleDone");
		Label("CreditsText", menu.creditsScaleScript.transform, 0, 40, "A helicopter rescue game");
		Button("CreditsDone", menu.creditsScaleScript.transform, 0, -60, m, "CreditsDoneClicked");

		menu.tutorialScaleScript = Pop("TutorialWindow", ui, m, "TutorialScaleDone");
		Label("TutorialQuestion", menu.tutorialScaleScript.transform, 0, 40, "Play the tutorial first?");
		Button("TutorialYes", menu.tutorialScaleScript.transform, -60, -40, m, "TutorialYesClicked");
		Button("TutorialNo", menu.tutorialScaleScript.transform, 60, -40, m, "TutorialNoClicked");

		Transform store = Make("StorePanel", ui).transform;
		menu.storeMoveScript = Slide(store.gameObject, V(600, 0), V(0, 0), m, "StoreAnimationDone");
		menu.storeDisableButtons = new[] { Button("Capacity", store, -100, 60, m, "CapacityClicked"), Button("Stability", store, 100, 60, m, "StabilityClicked"), Button("Endurance", store, -100, 0, m, "EnduranceClicked"), Button("SaveTime", store, 100, 0, m, "SaveTimeClicked"), Button("AddCoins", store, -100, -80, m, "AddCoinsClicked"), Button("StoreDone", store, 100, -80, m, "StoreDoneClicked") };

		Transform window = Make("UpgradeWindow", ui).transform;
		menu.storeWindowScript = Slide(window.gameObject, V(0, -400), V(0, 0), m, "StoreWindowAnimationDone");
		menu.unlockNameText = Label("UpgradeName", window, 0, 110);
		menu.unlockDescriptionText = Label("UpgradeDescription", window, 0, 80);
		menu.starsOn = new GameObject[3];
		menu.unlockLevelSprites = new UISprite[3];
		for (int i = 0; i < 3; ++i)
		{
			// The stars sit at x -40, 0 and 40, and starsOn holds the same three objects as
			// unlockLevelSprites.
			menu.unlockLevelSprites[i] = Make("Star" + (i + 1), window, -40 + 40 * i, 40).AddComponent<UISprite>();
			menu.starsOn[i] = menu.unlockLevelSprites[i].gameObject;
		}
		menu.unlockCostText = Label("UpgradeCost", window, 0, 0);
		menu.upgradeButton = Button("Upgrade", window, -60, -80, m, "BuyUpgradeClicked");
		// upgradeButton is also the first entry of storeWindowButtons.
		menu.storeWindowButtons = new[] { menu.upgradeButton, Button("UpgradeDone", window, 60, -80, m, "StoreWindowDoneClicked") };

		menu.coinsWindowScript = Pop("CoinsWindow", ui, m, "StoreWindowScaleDone");
		Label("NotEnoughCoins", menu.coinsWindowScript.transform, 0, 30, "Not enough coins!");
		Button("OK", menu.coinsWindowScript.transform, 0, -40, m, "OkCoinsClicked");

		menu.buyWindowScript = Pop("BuyWindow", ui, m, "BuyScaleDone");
		Transform buy = menu.buyWindowScript.transform;
		// The three buy buttons are in the same order as shop.inAppIDs below.
		menu.coinsDisableButtons = new[] { Button("Coins100000", buy, 0, 80, m, "FirstBuyClicked"), Button("Coins250000", buy, 0, 30, m, "SecondBuyClicked"), Button("Coins500000", buy, 0, -20, m, "ThirdBuyClicked"), Button("BuyDone", buy, 0, -90, m, "DoneBuyClicked") };

		menu.inAppWindowScript = Pop("InAppWindow", ui, m, "AppWindowScaleDone");
		menu.inAppLabel = Label("InAppMessage", menu.inAppWindowScript.transform, 0, 30);
		menu.inAppDoneButton = Button("InAppDone", menu.inAppWindowScript.transform, 0, -40, m, "InAppDoneClicked").gameObject;

		// The shop and the menu are each given a reference to the other.
		InAppPurchase shop = Make("InAppPurchase").AddComponent<InAppPurchase>();
		shop.inAppIDs = new[] { "coins100000", "coins250000", "coins500000" };
		shop.mainMenuScript = menu;
		menu.appPurchaseScript = shop;
	}
}
