// Scene GameMenu and the prefab _AlwaysAlive that its Initializer creates once: everything the game
// keeps alive across scenes (loader, menus and their views, game state, plug-ins, input, sound).
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Builds the GameMenu scene: a main camera, the _AlwaysAlive template and an Initializer that
	/// receives it. AlwaysAlive builds the template's menus as twelve views, with buttons that
	/// switch views by id or load scenes by name.
	/// </summary>
	static class MenuScene
	{
		/// <summary>
		/// The field is static, so the template outlives each rebuild of the scene.
		/// </summary>
		static GameObject alwaysAlive;

		public static void Build()
		{
			Make.Camera("Main Camera", null, false, "MainCamera");
			// A new template is built when none exists or when Loader.instance is null; a
			// destroyed template also compares equal to null. Otherwise the earlier template is
			// reused.
			if (alwaysAlive == null || Loader.instance == null)
				alwaysAlive = AlwaysAlive();
			Make.Obj("Initializer").AddComponent<Initializer>().mainGameObject = alwaysAlive;
		}

		static GameObject View(MenuController.View[] views, int index, string name, Transform parent)
		{
			// Each view starts inactive and flattened to zero height, and is stored at
			// views[index] with the same index.
			GameObject view = Make.Ui(name, parent);
			view.SetActive(false);
			view.transform.localScale = new Vector3(1, 0, 1);
			views[index] = new MenuController.View { index = index, obj = view };
			return view;
		}

		/// <summary>
		/// Back buttons use id -1; the other ids match the view indices below: Story 1 opens
		/// LevelSelect, Endless 10, Upgrades 2, Shop 8, Settings 3, About 4 and Help 9.
		/// </summary>
		static MenuAction Menu(string name, Transform parent, float y, string caption, int menuID)
		{
			MenuAction action = Make.Button<MenuAction>(name, parent, 0, y, caption);
			action.menuID = menuID;
			return action;
		}

		static void CoinsLabel(string name, Transform parent)
		{
			// Each view that shows coins gets its own Coins component, with its label at (180,
			// 360).
			parent.gameObject.AddComponent<Coins>().coinLabel = Make.Label(name, parent, 180, 360);
		}

		static LoaderAction Loads(string name, Transform parent, float y, string scene, string caption)
		{
			// Loads a scene by its name string, for example "GameMenu" or "EndlessMode".
			LoaderAction action = Make.Button<LoaderAction>(name, parent, 0, y, caption);
			action.scene = scene;
			return action;
		}

		static GameObject AlwaysAlive()
		{
			GameObject root = Make.Prefab("_AlwaysAlive");
			root.AddComponent<GameState>();
			root.AddComponent<InformationManager>();
			root.AddComponent<DataCenter>();

			ExternalsEngine externals = Make.Obj("Externals", root.transform).AddComponent<ExternalsEngine>();
			externals.useInAppPurchasing = externals.useTapJoy = externals.useFlurry = externals.useFlurryADS = true;
			externals.useFacebook = externals.useRateUs = true;
			externals.feedLink = "http://www.studio.example";
			externals.feedLinkName = "Story mode";

			Make.Obj("Loader", root.transform).AddComponent<Loader>();

			GameObject controllers = Make.Obj("Controllers", root.transform);
			GameController game = controllers.AddComponent<GameController>();
			// The coins account has positive bounds and is handed to GameController.
			AccountingSystem coins = controllers.AddComponent<AccountingSystem>();
			coins.accountingServiceID = "Coins";
			coins.dataManager.dataBounds = AccountingSystem.DataManagementSubSys.kAccountingSystemDataBoundsSetting.kDataBoundsPositive;
			game.accountingSystem = coins;
			UpgradesController upgrades = controllers.AddComponent<UpgradesController>();
			controllers.AddComponent<QuotesController>();
			controllers.AddComponent<RemoveAdsController>();
			controllers.AddComponent<AndroidVersion>();
			controllers.AddComponent<QuitOnBack>();
			HiResScreenShots hiRes = controllers.AddComponent<HiResScreenShots>();
			// Two capture sizes, the second double the first.
			hiRes.typesToCapture = new[] { new HiResScreenShots.ScreenShotType { width = 480, height = 800 }, new HiResScreenShots.ScreenShotType { width = 960, height = 1600 } };

			GameObject input = Make.Obj("Input", root.transform);
			input.AddComponent<InputController>();
			input.AddComponent<InputDetector>();
			input.AddComponent<GestureRecognizer>();

			Make.Obj("HUD", root.transform).AddComponent<HUDManager>();
			GameObject sound = Make.Obj("Sound", root.transform);
			sound.AddComponent<SoundController>();
			GameObject music = Make.Obj("Music", root.transform);
			music.AddComponent<MusicController>();

			// The UI camera and the UI tree are children of the template, so they stay alive with
			// it.
			Camera uiCamera = Make.Camera("UICamera", root.transform, true);
			uiCamera.gameObject.AddComponent<UICamera>();
			Transform ui = Make.Ui("UI", root.transform).transform;

			MenuController menu = ui.gameObject.AddComponent<MenuController>();
			// Twelve slots, and the views below fill every index from 0 to 11.
			menu.viewsArray = new MenuController.View[12];
			// A screen-sized black sprite starts fully transparent (alpha 0).
			menu.blackSceen = Make.Sprite("BlackScreen", ui, 0, 0, "Black", Screen.width, Screen.height);
			menu.blackSceen.color = new Color(0, 0, 0, 0);

			GameObject inGame = Make.Ui("InGameMenu", ui);
			inGame.AddComponent<UIPanel>();
			inGame.SetActive(false);
			menu.inGameMenu = inGame;
			Make.Label("AimClock", inGame.transform, 180, -360, "00:00");
			// The toggle cycles through the states Pause and Play, starting on Pause; TimeAction
			// on the same button gets it as its buttonState.
			UIToggleButton pause = Make.Button<UIToggleButton>("Pause", inGame.transform, -200, 360);
			pause.button = pause.GetComponent<UISprite>();
			pause.states = new[] { "Pause", "Play" };
			pause.button.spriteName = "Pause";
			pause.gameObject.AddComponent<TimeAction>().buttonState = pause;
			// The in-game menu and its story and endless parts all start hidden.
			menu.storyModeMenu = Make.Ui("StoryModeMenu", inGame.transform);
			menu.storyModeMenu.SetActive(false);
			Make.Label("InGameLevel", menu.storyModeMenu.transform, -100, 360);
			Make.Label("InGameBestTime", menu.storyModeMenu.transform, 0, 360);
			Make.Label("InGameYourTime", menu.storyModeMenu.transform, 100, 360);
			menu.endlessModeMenu = Make.Ui("EndlessModeMenu", inGame.transform);
			menu.endlessModeMenu.SetActive(false);
			Make.Label("InGameScore", menu.endlessModeMenu.transform, 0, 360);
			menu.record = Make.Sprite("Record", ui, 0, 200, "NewRecord").gameObject;
			menu.record.SetActive(false);

			LoadingAnimation loading = ui.gameObject.AddComponent<LoadingAnimation>();
			loading.loaderObject = Make.Ui("LoadingScreen", ui);
			loading.loaderObject.SetActive(false);
			// The loading screen starts inactive and flattened like the views; its spinner turns
			// at -5 about z.
			loading.loaderObject.transform.localScale = new Vector3(1, 0, 1);
			loading.label = Make.Label("LoadingLabel", loading.loaderObject.transform, 0, -60, "Loading");
			loading.refreshRate = 0.25f;
			Make.Sprite("Spinner", loading.loaderObject.transform, 0, 0, "Spinner").gameObject.AddComponent<Rotator>().speed = new Vector3(0, 0, -5);

			MenuController.View[] views = menu.viewsArray;
			Transform v = View(views, 0, "MainMenu", ui).transform;
			Menu("StoryButton", v, 200, "Story", 1);
			Menu("EndlessButton", v, 100, "Endless", 10);
			Menu("UpgradesButton", v, 0, "Upgrades", 2);
			Menu("ShopButton", v, -100, "Shop", 8);
			Menu("SettingsButton", v, -200, "Settings", 3);
			Menu("AboutButton", v, -300, "About", 4);
			Menu("HelpButton", v, -350, "Help", 9);

			v = View(views, 1, "LevelSelect", ui).transform;
			for (int level = 1; level <= DB.LEVEL_COUNT; level++)
			{
				// Five levels per row, with columns from -180 to 180 and rows 100 apart, using
				// integer division. For example, level 7 gives x = (6 % 5 - 2) * 90 = -90 and y =
				// 300 - 1 * 100 = 200.
				float x = ((level - 1) % 5 - 2) * 90, y = 300 - (level - 1) / 5 * 100;
				LevelAction action = Make.Button<LevelAction>("Level" + level, v, x, y);
				action.level = level;
				action.label = Make.Label("Level" + level + "Number", action.transform, 0, 10);
				action.time = Make.Label("Level" + level + "Time", action.transform, 0, -30);
				action.sprite = Make.Sprite("Level" + level + "Lock", action.transform, 0, 0, "Lock");
			}
			Menu("BackLevels", v, -360, "Back", -1);

			v = View(views, 2, "Upgrades", ui).transform;
			upgrades.upgradePointsLabel = Make.Label("UpgradePoints", v, 0, 340);
			CoinsLabel("CoinsUpgrades", v);
			// One button per kUpgradeID name, 90 pixels apart. The id is cast from the position,
			// so the enum's values must equal their order; every upgrade costs 1, 2 and 3 per
			// level.
			string[] names = System.Enum.GetNames(typeof(kUpgradeID));
			for (int i = 0; i < names.Length; i++)
			{
				Upgrade upgrade = Make.Button<Upgrade>("Upgrade" + names[i], v, 0, 250 - i * 90, names[i]);
				upgrade.id = (kUpgradeID)i;
				upgrade.upgradeCost = new[] { 1, 2, 3 };
				upgrade.price = Make.Label("Upgrade" + names[i] + "Price", upgrade.transform, 150, 0);
				upgrade.level = Make.Label("Upgrade" + names[i] + "Level", upgrade.transform, -150, 0);
				upgrade.upgButton = Make.Sprite("Upgrade" + names[i] + "Plus", upgrade.transform, 200, 0, "Plus").gameObject;
			}
			// Trades 3 coins for 1 upgrade point.
			GetUpgradePoints buyPoints = Make.Button<GetUpgradePoints>("GetUpgradePoints", v, 0, -300, "1 point for 3 coins");
			buyPoints.price = 3;
			buyPoints.upgPoints = 1;
			Menu("BackUpgrades", v, -360, "Back", -1);

			v = View(views, 3, "Settings", ui).transform;
			// The toggles target the Sound and Music objects made above.
			Make.Button<UIObjectActivator>("SoundToggle", v, 0, 100, "Sound").obj = sound;
			Make.Button<UIObjectActivator>("MusicToggle", v, 0, 0, "Music").obj = music;
			Make.Button<UIScreenShot>("Screenshot", v, 0, -100, "Screenshot");
			Menu("BackSettings", v, -360, "Back", -1);

			v = View(views, 4, "About", ui).transform;
			Make.Label("AboutText", v, 0, 100, "A bubble shooter with a story.");
			Menu("BackAbout", v, -360, "Back", -1);

			v = View(views, 5, "StoryVictory", ui).transform;
			Make.Label("InMenuBestTime", v, 0, 300);
			Make.Label("InMenuYourTime", v, 0, 250);
			Make.Label("InMenuQuoteTitle", v, 0, 150);
			Make.Label("InMenuQuote", v, 0, 100);
			upgrades.victoryPointsLabel = Make.Label("VictoryPoints", v, 0, 0);
			Make.Button<NextLevelAction>("NextLevel", v, 0, -100, "Next level");
			// The same NextLevelAction script serves both buttons; retry distinguishes the retry
			// button.
			Make.Button<NextLevelAction>("RetryVictory", v, 0, -200, "Retry").retry = true;
			game.fbBtn = Make.Button<FacebookClick>("Facebook", v, 0, -280, "Share");
			Loads("MenuVictory", v, -360, "GameMenu", "Menu");

			v = View(views, 6, "EndlessGameOver", ui).transform;
			Make.Label("InMenuBestScore", v, 0, 300);
			Make.Label("InMenuYourScore", v, 0, 250);
			upgrades.gameOverPointsLabel2 = Make.Label("EndlessPoints", v, 0, 150);
			CoinsLabel("CoinsEndless", v);
			// Continue costs 3 coins and is given its own view as currentMenu.
			Continue resume = Make.Button<Continue>("Continue", v, 0, 0, "Continue for 3 coins");
			resume.price = 3;
			resume.currentMenu = v;
			Loads("RetryEndless", v, -200, "EndlessMode", "Retry");
			Loads("MenuEndless", v, -360, "GameMenu", "Menu");

			v = View(views, 7, "StoryGameOver", ui).transform;
			upgrades.gameOverPointsLabel = Make.Label("StoryPoints", v, 0, 150);
			Make.Button<NextLevelAction>("RetryStory", v, 0, -200, "Retry").retry = true;
			Loads("MenuStory", v, -360, "GameMenu", "Menu");

			v = View(views, 8, "Shop", ui).transform;
			CoinsLabel("CoinsShop", v);
			Make.Button<InAppButtonClick>("BuyCoins", v, 0, 100, "30 coins").productID = "buy_meme_coins";
			Make.Button<InAppButtonClick>("RemoveAds", v, 0, 0, "Remove ads").productID = "ads_remove_meme";
			Menu("BackShop", v, -360, "Back", -1);

			v = View(views, 9, "Help", ui).transform;
			Make.Label("HelpText", v, 0, 100, "Tap to shoot. Three of a kind burst.");
			Menu("BackHelp", v, -360, "Back", -1);

			v = View(views, 10, "EndlessMenu", ui).transform;
			CoinsLabel("CoinsEndlessMenu", v);
			Loads("PlayEndless", v, 0, "EndlessMode", "Play");
			Menu("ShopFromEndless", v, -100, "Shop", 8);
			Menu("BackEndless", v, -360, "Back", -1);

			v = View(views, 11, "NotEnoughCoins", ui).transform;
			CoinsLabel("CoinsMissing", v);
			Make.Label("NotEnoughCoinsText", v, 0, 100, "Not enough coins");
			Menu("ShopFromNoCoins", v, 0, "Shop", 8);
			Menu("BackNoCoins", v, -360, "Back", -1);
			// The finished template is returned; Build keeps it in alwaysAlive.
			return root;
		}
	}
}
