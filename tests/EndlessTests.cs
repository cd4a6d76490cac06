// Endless mode, coins, upgrades, purchases and the plug-ins, and the score rules.
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the shooter with scripted Run commands and checks labels, saved values and
/// transcript lines. A test that needs saved data in place before the game reads it calls Start,
/// saves, then calls Start again.
/// </summary>
public class EndlessTests : ShooterTest
{
	void PlayEndless()
	{
		Run("click EndlessButton", "wait 1.5", "click PlayEndless", "wait 3");
	}

	void LoseEndless()
	{
		// A loss is taken to be view 6 opening, which is the screen these tests read the game-over
		// labels and record from; the test then waits 1.5 s more.
		WaitUntil(() => ViewOpen(6), 100);
		Run("wait 1.5");
	}

	static string Banner
	{
		// Both ad-space names are read from ExternalsEngine itself, so the expected "ad shown"
		// lines follow whatever names it holds.
		get { return ExternalsEngine.instance.flurryAdSpace; }
	}

	static string Fullscreen
	{
		get { return ExternalsEngine.instance.flurryFullscreenADSpace; }
	}

	static float Coins()
	{
		return GameController.instance.accountingSystem.GetCurrentValue();
	}

	/// <summary>Wins story level 1 by shattering the win stone.</summary>
	void WinLevel()
	{
		// ChanceOfShatter is set to 100 before the shot, which lets one shot at the win stone end
		// the level; the 5 s wait covers what follows the win.
		UpgradesController.instance.upgrade[(int)kUpgradeID.ChanceOfShatter] = 100;
		Load(kGridElementID.Angry);
		ShootAt(WinStoneSlot().v, WinStoneSlot().h);
		Run("wait 5");
	}

	[Fact]
	public void EndlessScoreRisesAndGameOverShowsTheScoresAndTheRecord()
	{
		StartMenu();
		PlayEndless();
		Assert.Equal("Score:\n0", Label("InGameScore"));
		Fill(2, 4, kGridElementID.Pedo);
		Put(3, 0, kGridElementID.Troll);
		Put(4, 1, kGridElementID.Troll);
		Load(kGridElementID.Troll);
		ShootAt(4, 1);
		// The shot joins the two placed Trolls and scores 32. No best score was saved before, so
		// game over stores 32 as the best.
		Assert.Equal("Score:\n32", Label("InGameScore"));
		LoseEndless();
		Assert.Equal(32, Saved(DB.STAT_BEST_SCORE));
		Assert.StartsWith("Best Score: ", Label("InMenuBestScore"));
		Assert.Equal("Your Score: " + ScoreController.instance.gameScore, Label("InMenuYourScore"));
		Assert.True(MenuController.instance.record.activeSelf);
		// The game over is followed by one full-screen ad.
		Assert.True(Printed("[flurry] ad shown: " + Fullscreen));
	}

	[Fact]
	public void ScoreRules()
	{
		StartMenu();
		PlayEndless();
		ScoreController score = ScoreController.instance;
		Put(4, 0, kGridElementID.Troll);
		// The two-slot chain, with one element's modifier at 2, gives 30. After a drop event, a
		// one-slot Derpina chain adds 12 (42). With ExtraScore at 2, a one-slot element chain adds
		// 12 more (54).
		Slot(4, 0).gridElement.scoreModifier = 2f;
		GameEvents.OnGridElementChain(new[] { Slot(4, 0), Slot(4, 1) });
		Assert.Equal(30, score.gameScore);
		GameEvents.OnGridElementDrop(null);
		GameEvents.OnDerpinaChain(new[] { Slot(4, 1) });
		Assert.Equal(42, score.gameScore);
		UpgradesController.instance.upgrade[(int)kUpgradeID.ExtraScore] = 2;
		GameEvents.OnGridElementChain(new[] { Slot(4, 1) });
		Assert.Equal(54, score.gameScore);
		// A saved best of 100 is above the 54 reached, so game over leaves bestScoreAchieved false
		// and keeps 100 both in the controller and in saved data.
		GameState.instance.SaveData(DB.STAT_BEST_SCORE, 100);
		GameEvents.OnGameOver();
		Assert.False(score.bestScoreAchieved);
		Assert.Equal(100, score.bestScore);
		Assert.Equal(100, Saved(DB.STAT_BEST_SCORE));
	}

	[Fact]
	public void ContinueTakesThePriceAndClearsRowsOrOpensNotEnoughCoins()
	{
		StartMenu();
		PlayEndless();
		LoseEndless();
		// The three starting coins pay for the continue, leaving 0. The game resumes with the six
		// lines from finishGameAt − 5 to finishGameAt empty, and the aim clock runs again.
		Run("click Continue", "wait 2.5");
		Assert.Equal(0f, Coins());
		Assert.True(Grid.gameObject.activeSelf && GunController.instance.gameObject.activeSelf);
		Assert.False(GameController.instance.gameOver);
		for (int v = Grid.finishGameAt - 5; v <= Grid.finishGameAt; v++)
			Assert.False(Grid.HasElementInLine(v));
		Assert.True(Printed("[flurry] event: Clicked On Continue"));
		string clock = Label("AimClock");
		Run("wait 2");
		Assert.NotEqual(clock, Label("AimClock"));
		LoseEndless();
		// With 0 coins, a second continue opens view 11 instead and the balance stays 0.
		Run("click Continue", "wait 1.5");
		Assert.True(ViewOpen(11));
		Assert.Equal(0f, Coins());
	}

	[Fact]
	public void FreeCoinsComeOnceShowOnEveryCoinLabelAndSurviveARestart()
	{
		StartMenu();
		// The three free coins are saved under DVM.Value. After a restart the balance is still 3,
		// so they are granted only once.
		Assert.Equal(3f, Coins());
		Assert.Equal(3, Saved("DVM.Value"));
		Run("click ShopButton", "wait 1.5");
		Assert.Equal("3", Label("CoinsShop"));
		Start();
		Run("wait 2.5");
		Assert.Equal(3f, Coins());
		Run("click UpgradesButton", "wait 1.5");
		Assert.Equal("3", Label("CoinsUpgrades"));
	}

	[Fact]
	public void UpgradesSpendPointsUpToTheirLimitAndActInPlay()
	{
		Start();
		GameState.instance.SaveData(DB.STAT_UPGRADE_POINTS, 6);
		Start();
		Run("wait 2.5", "click UpgradesButton", "wait 1.5");
		Assert.Equal("UPGRADE POINTS: 6", Label("UpgradePoints"));
		Assert.Equal("LEVEL: 0/3", Label("UpgradeUpcomingShotsLevel"));
		Run("click UpgradeUpcomingShots");
		// The first level costs 1 point (6 to 5), and the next price then reads 2. After two more
		// buys the level is 3/3 and the plus button is gone. The aim-time price is drawn in the
		// colour checked below, and clicking it gives the canttouchme sound.
		Assert.Equal("LEVEL: 1/3", Label("UpgradeUpcomingShotsLevel"));
		Assert.Equal("2", Label("UpgradeUpcomingShotsPrice"));
		Assert.Equal(1, Saved("UPGRADE_UpcomingShots"));
		Assert.Equal(5, Saved(DB.STAT_UPGRADE_POINTS));
		Assert.True(Printed("[flurry] event: Upgrade Completed: UpcomingShots"));
		Run("click UpgradeUpcomingShots", "click UpgradeUpcomingShots");
		Assert.Equal("LEVEL: 3/3", Label("UpgradeUpcomingShotsLevel"));
		Assert.False(Shown("UpgradeUpcomingShotsPlus"));
		Assert.Equal(new Color(129f / 255, 39f / 255, 20f / 255, 1), Session.FindActive("UpgradeAimTimePrice").GetComponent<UILabel>().color);
		Run("click UpgradeAimTime");
		Assert.True(Printed("[sound] Click/canttouchme"));
		Run("click BackUpgrades", "wait 1.5");
		// In play, UpcomingShots at level 3 shows as three unlocked bullets, and the last queued
		// bullet has a real sprite rather than "Unknown".
		PlayLevel(1);
		Assert.Equal(3, GunController.instance.unlockedBullets);
		Assert.NotEqual("Unknown", GunController.instance.bulletsParent.GetComponentsInChildren<Bullet>()
			.Select(b => b.gridElement.GetComponent<SpriteRenderer>().sprite.name).Last());
	}

	[Fact]
	public void CoinsBuyUpgradePointsUntilTheyRunOut()
	{
		StartMenu();
		// The three starting coins buy one upgrade point, and the coin label drops to 0. A second
		// click is refused with the canttouchme sound, and the saved points stay at 1.
		Run("click UpgradesButton", "wait 1.5", "click GetUpgradePoints");
		Assert.Equal(1, UpgradesController.instance.upgradePoints);
		Assert.Equal(1, Saved(DB.STAT_UPGRADE_POINTS));
		Assert.Equal("UPGRADE POINTS: 1", Label("UpgradePoints"));
		Assert.Equal("0", Label("CoinsUpgrades"));
		Run("click GetUpgradePoints");
		Assert.True(Printed("[sound] Click/canttouchme"));
		Assert.Equal(1, Saved(DB.STAT_UPGRADE_POINTS));
	}

	[Fact]
	public void PurchasesGrantNothingUnpaidAndApplyWhenTheStoreSaysPaid()
	{
		StartMenu();
		Run("click ShopButton", "wait 1.5", "click BuyCoins", "click RemoveAds");
		Assert.True(Printed("[billing] purchase of buy_meme_coins cancelled"));
		Assert.True(Printed("[billing] purchase of " + InAppsController.REMOVE_ADS + " cancelled"));
		Assert.Equal(3f, Coins());
		Assert.False(GameController.instance.adsRemoved);
		IABAndroidManager.RaisePurchaseSucceeded("buy_meme_coins");
		Assert.Equal(33f, Coins());
		Assert.Equal("33", Label("CoinsShop"));
		IABAndroidManager.RaisePurchaseSucceeded(InAppsController.REMOVE_ADS);
		Assert.True(GameController.instance.adsRemoved);
		Assert.False(Shown("RemoveAds"));
		Assert.True(Printed("[flurry] ad removed: " + Banner));
		Start();
		Run("wait 2.5", "click ShopButton", "wait 1.5");
		Assert.False(Shown("RemoveAds"));
	}

	[Fact]
	public void BannersShowAtStartAndAfterLoadsFullScreenAfterAGameAndNoneOnceRemoved()
	{
		StartMenu();
		// One banner shows at the menu start and a second when level 1 loads, and the won level
		// shows one full-screen ad. After RemoveAds, loading the next level adds neither.
		Assert.Equal(1, CountPrinted("[flurry] ad shown: " + Banner));
		PlayLevel(1);
		Assert.Equal(2, CountPrinted("[flurry] ad shown: " + Banner));
		WinLevel();
		Assert.Equal(1, CountPrinted("[flurry] ad shown: " + Fullscreen));
		RemoveAdsController.instance.RemoveAds();
		Run("click NextLevel", "wait 3");
		WaitUntil(() => ViewOpen(7), 90);
		Assert.Equal(2, CountPrinted("[flurry] ad shown: " + Banner));
		Assert.Equal(1, CountPrinted("[flurry] ad shown: " + Fullscreen));
	}

	[Fact]
	public void TapjoyPointsBecomeCoinsWhileTheShopIsOpen()
	{
		StartMenu();
		Run("click ShopButton", "wait 1.5");
		// Points earned on the offer wall reach the Tapjoy account, which the game polls.
		PlayerPrefs.SetInt("TapjoyStandIn.Points", 5);
		Run("wait 1");
		// Points polled while the shop is open become coins: 3 + 5 = 8, and 5 is recorded under
		// TJM.Value.
		Assert.Equal(8f, Coins());
		Assert.Equal(5, Saved("TJM.Value"));
		Run("click BackShop", "wait 1.5");
		PlayerPrefs.SetInt("TapjoyStandIn.Points", 7);
		// The rise to 7 outside the shop is not picked up. After a restart and reopening the shop,
		// only the difference of 2 is added, giving 10.
		Run("wait 1");
		Assert.Equal(8f, Coins());
		Start();
		Run("wait 2.5", "click ShopButton", "wait 1.5");
		Assert.Equal("10", Label("CoinsShop"));
	}

	[Fact]
	public void TheFacebookButtonSignsInFirstThenPostsTheQuote()
	{
		StartMenu();
		PlayLevel(1);
		WinLevel();
		// The first click only signs in. The second click posts the level-1 quote and logs both
		// the click and the level completion.
		Run("click Facebook");
		Assert.True(Printed("[facebook] signed in"));
		Assert.False(Printed("[facebook] feed posted"));
		Run("click Facebook");
		Assert.True(Printed("[facebook] feed posted: Quote of level 1."));
		Assert.True(Printed("[flurry] event: Clicked on Facebook: 0"));
		Assert.True(Printed("[flurry] event: Completed level: 2"));
		// After a new ExternalsEngine is made with useFlurry false, the third click leaves the
		// click sound as the last transcript line.
		new GameObject("Externals").AddComponent<ExternalsEngine>().useFlurry = false;
		Run("click Facebook");
		Assert.Equal("[sound] Click", EngineHost.transcript.Last());
	}

	[Fact]
	public void ClearingTheLastLevelAsksForARatingAndPassesTheAnswerOn()
	{
		Start();
		// Saving 27 unlocked levels between two Starts lets level 27 be played. Slot (4,2) gets a
		// win stone for WinLevel to shoot.
		GameState.instance.SaveData(DB.STAT_UNLOCKED_LEVELS, 27);
		Start();
		Run("wait 2.5");
		bool? decision = null;
		ExternalsEngine.rateUsDecisionReceived += willRate => decision = willRate;
		PlayLevel(27);
		Slot(4, 2).CreateWinStone();
		WinLevel();
		// Clearing level 27 opens the rating popup. "Rate now" passes true to
		// rateUsDecisionReceived and closes the popup, and no NextLevel button is offered; level 1
		// still offers one.
		Assert.True(NativePopup.isOpen);
		Assert.True(Printed("[popup] Rate Us: Please take a moment and Rate our app."));
		Run("click Rate now");
		Assert.True(decision);
		Assert.False(NativePopup.isOpen);
		Assert.False(Shown("NextLevel"));
		Run("click MenuVictory", "wait 3");
		PlayLevel(1);
		WinLevel();
		Assert.True(Shown("NextLevel"));
	}

	[Fact]
	public void SoundAndMusicSwitchesFadeTheirBuses()
	{
		StartMenu();
		Run("click SettingsButton", "wait 1.5", "click SoundToggle");
		// Turning sound off deactivates the Sound object and fades SoundFX to 0; the music switch
		// fades MusicFX to 0. Turning sound back on fades SoundFX to 1 over 0.2 s.
		Assert.False(Session.FindActive("Sound"));
		Assert.True(Printed("[bus] SoundFX fades to 0"));
		Run("click MusicToggle");
		Assert.True(Printed("[bus] MusicFX fades to 0"));
		Run("click BackSettings");
		Run("wait 1.5", "click SettingsButton", "wait 1.5", "click SoundToggle");
		Assert.Equal("[bus] SoundFX fades to 1 in 0.2 s", EngineHost.transcript.Last(l => l.StartsWith("[bus] SoundFX")));
	}

	[Fact]
	public void ScreenshotsAreWrittenAsPngFiles()
	{
		StartMenu();
		Run("click SettingsButton", "wait 1.5", "click Screenshot", "key k");
		// One GameMenu_*.png is written to the data folder and two screen-size files to its
		// screenshots folder. The names are sorted because Directory.GetFiles returns them in no
		// set order.
		Assert.Single(Directory.GetFiles(data, "GameMenu_*.png"));
		Assert.Equal(new[] { "IOS_screen480x800_0.png", "IOS_screen960x1600_0.png" },
			Directory.GetFiles(Path.Combine(data, "screenshots")).Select(Path.GetFileName).OrderBy(n => n));
	}
}
