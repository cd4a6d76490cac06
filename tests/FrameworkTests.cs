// The framework scene (subsystems, UI routing, saved data, gestures), the action-RPG level on top
// of it and the rules they rest on: items, drops, damage and the inventory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// These helpers are shared by the SceneMain tests. Every start uses seed 3, and the helpers read
/// the live scene through singletons and EngineHost.Objects.
/// </summary>
public abstract class FrameworkTest : GameTest
{
	/// <summary>
	/// WeaponSlot is the weapon's index in the six saved equipment codes, which the tests read back
	/// with Codes(EquipKey, 6).
	/// </summary>
	protected const int Seed = 3, WeaponSlot = 4;
	protected const string EquipKey = "IS_PLAYERNAME_EQUIPPED_ITEMS", InventoryKey = "IS_ITEM_CODES";

	/// <summary>SceneMain, then the Play button adds the level; the player is made a frame later.</summary>
	protected void StartLevel(Action before = null)
	{
		// The hook runs after SceneMain starts but before Play is clicked, so data it saves is
		// already in place when the level and player are made.
		Start("SceneMain", Seed);
		before?.Invoke();
		// "wait 0" runs the frame in which the player is made, so Hero is set when StartLevel
		// returns.
		Run("click LoadLevel1", "wait 0");
	}

	protected static Player Hero => ObjectFactory.instance.player;
	protected static NPC[] Enemies() => All<NPC>();
	protected static float Health(ActiveObject o) => o.GetStat(kStat.StatHealthPoints);
	protected static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// This takes the first T on each object that EngineHost.Objects lists, so an object carrying
	/// two of them counts once.
	/// </summary>
	protected static T[] All<T>() where T : Component =>
		EngineHost.Objects().Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

	/// <summary>Runs frame by frame until the condition holds, for at most the given game time.</summary>
	protected void Until(Func<bool> condition, float seconds)
	{
		// The cap is seconds × 60 single-frame steps; for example, 6 s allows 360. The condition
		// is checked once more after the loop, so a timeout fails with the waited time in the
		// message.
		for (int i = 0; i < seconds * 60 && !condition(); i++)
			Run("wait 0");
		Assert.True(condition(), "waited " + seconds + " s");
	}

	protected static string[] Codes(string key, int count)
	{
		// Entries that were never saved come back as empty strings up to count; Codes("codes", 3)
		// returning one code and two blanks shows this.
		GameState.instance.LoadData(key, out string[] codes, "", count);
		return codes;
	}

	protected static string Weapon => EquipmentController.instance.GetItemCodeForSlot(kEquipmentSlot.EquipmentSlotWeapon);

	/// <summary>
	/// An empty slot, or a slot holding no item, reads as "", which is what the tests compare
	/// against.
	/// </summary>
	protected static string SlotCode(string slot) =>
		EngineHost.Objects().First(o => o.name == slot).GetComponent<InventorySlot>().inventoryItem?.code ?? "";

	/// <summary>Where a world point (level camera) or a UI object (its UI camera) shows on the screen.</summary>
	protected static Vector2 OnScreen(Vector3 world) => CameraFollow.instance.GetComponent<Camera>().WorldToScreenPoint(world);
	/// <summary>
	/// This uses the camera that draws the object's layer, so its pixels can be compared with
	/// OnScreen for world points.
	/// </summary>
	protected static Vector2 UiOnScreen(Transform ui) => NGUITools.FindCameraForLayer(ui.gameObject.layer).WorldToScreenPoint(ui.position);

	/// <summary>The damage labels over an object that still take more numbers.</summary>
	protected static HUDReusableText[] DamageLabels(HUDOwner owner) =>
		All<HUDReusableText>().Where(c => c.owner == owner && c.activated && c.isUsable).ToArray();
}

/// <summary>
/// These tests run on the framework scene alone, before any level is loaded.
/// </summary>
public class FrameworkTests : FrameworkTest
{
	[Fact]
	public void GameStateCreatesItsSubsystemsInOrderUnderItselfAndEachSingletonIsSet()
	{
		Start("SceneMain", Seed);
		Transform root = GameState.instance.transform;
		// The five subsystems are children of GameState in this creation order. Each singleton
		// group must sit on the child with the same index.
		Assert.Equal(new[] { "_DataCenter", "_InputController", "_MenuEngine", "_GameEngine", "_MessageSystem" },
			Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).name));
		Component[][] singletons =
		{
			new Component[] { DataCenter.instance, InformationManager.instance }, new Component[] { InputDetector.instance, GestureRecognizer.instance },
			new Component[] { MenuEngine.instance, MenuManager.instance, Receiver.instance },
			new Component[] { GameEngine.instance, GameCore.instance, GameInput.instance }, new Component[] { MessageSystem.instance },
		};
		for (int i = 0; i < singletons.Length; i++)
			Assert.All(singletons[i], c => Assert.Same(root.GetChild(i), c.transform));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ButtonsRouteThroughTheReceiverToMenusScenesAndTime()
	{
		Start("SceneMain", Seed);
		// The click makes exactly one UIView, parented to MenuCamera at its origin. After hiding
		// it, and after the direct destroy call, one frame passes before the title is gone.
		Run("click ShowMainMenu");
		UIView menu = All<UIView>().Single();
		Assert.Equal(kMenuID.MenuMain, menu.menu);
		Assert.Equal("MenuCamera", menu.transform.parent.name);
		Assert.Equal(Vector3.zero, menu.transform.localPosition);
		Run("click HideMainMenu", "wait 0");
		Assert.False(Shown("MainMenuTitle"));
		GameState.instance.ShowMenuWithAnimation(kMenuID.MenuMain, kMenuAnimation.MenuAnimationFade);
		Assert.True(Shown("MainMenuTitle"));
		MenuManager.instance.DestroyMenuWithAnimation(kMenuID.MenuMain, kMenuAnimation.MenuAnimationFade);
		Run("wait 0");
		Assert.False(Shown("MainMenuTitle"));

		Run("click Pause");
		// Pause freezes game time with timeScale 0, and Resume sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Run("click Resume");
		Assert.Equal(1f, Time.timeScale);

		Assert.Null(GameManager.instance);
		// Level 1 is added to the open scene rather than replacing it. The loaded level name stays
		// SceneMain, while GameManager appears and the HUD shows.
		Run("click LoadLevel1");
		Assert.True(Printed("[scene] added SceneLevel1"));
		Assert.Equal("SceneMain", Application.loadedLevelName);
		Assert.True(Shown("GameState") && Shown("Attack"));
		Assert.NotNull(GameManager.instance);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SavedDataSettingsAndStatisticsAreReadBackAfterARestart()
	{
		Start("SceneMain", Seed);
		Session.FindActive("UsernameInput").GetComponent<UIInput>().value = "Ann";
		// Each Set button saves one setting; the username comes from the input filled in above.
		Run("click SetVolume", "click SetLOD", "click SetDifficulty", "click SetUsername");
		GameState.instance.SaveData("codes", new[] { "0102030405" });
		GameState.instance.UpdateStatistics(kStatistics.StatisticsKills, 4);
		Assert.True(Printed("[flurry] event: Statistics: StatisticsKills new value: 4"));
		Start("SceneMain", Seed);
		// After the restart the kill statistic continues from the saved 4, so adding 2 reports 6.
		GameState.instance.ModifyStatistics(kStatistics.StatisticsKills, 2);
		Assert.True(Printed("[flurry] event: Statistics: StatisticsKills new value: 6"));
		// Read with defaults of another type's value, so a value stored as the wrong type fails.
		GameState.instance.GetSetting(kSettings.SettingsVolume, out float volume, -1f);
		GameState.instance.GetSetting(kSettings.SettingsLOD, out int lod, -1);
		GameState.instance.GetSetting(kSettings.SettingsDifficulty, out int difficulty, -1);
		GameState.instance.GetSetting(kSettings.SettingsUsername, out string name, "");
		Assert.Equal((0.5f, (int)kLevelOfDetail.LevelOfDetailHigh, (int)kDifficulty.DifficultyNormal, "Ann"), (volume, lod, difficulty, name));
		// Only one code was saved, so the other two entries read as empty. A key that was never
		// saved returns the default passed in.
		Assert.Equal(new[] { "0102030405", "", "" }, Codes("codes", 3));
		GameState.instance.LoadData("absent", out int missing, 42);
		Assert.Equal(42, missing);
	}

	/// <summary>Every InputController event, as text, from now on.</summary>
	static List<string> Listen()
	{
		// Each handler adds one line, using the vector's own text form, which gives the
		// one-decimal coordinates compared below.
		List<string> events = new List<string>();
		InputController.touchBegan += p => events.Add("began " + p);
		InputController.touchMoved += d => events.Add("moved " + d);
		InputController.touchEnd += p => events.Add("end " + p);
		InputController.touchLong += p => events.Add("long " + p);
		InputController.pinch += (d, c) => events.Add("pinch " + d + " at " + c);
		return events;
	}

	[Fact]
	public void TouchesRaiseBeganMovedEndLongAndPinch()
	{
		Start("SceneMain", Seed);
		List<string> events = Listen();
		// "moved" carries the change, not the position: going from (100,100) to (130,90) gives
		// (30,−10). "end" carries the place where the finger lifted.
		Run("down 1 100 100", "move 1 130 90", "up 1");
		Assert.Equal(new[] { "began (100.0, 100.0)", "moved (30.0, -10.0)", "end (130.0, 90.0)" }, events);
		events.Clear();
		// A held finger is reported as long only after more than 0.9 s and by 1.1 s; its end still
		// follows.
		Run("down 1 200 200", "wait 0.9");
		Assert.DoesNotContain("long (200.0, 200.0)", events);
		Run("wait 0.2", "up 1");
		Assert.Equal(new[] { "began (200.0, 200.0)", "long (200.0, 200.0)", "end (200.0, 200.0)" }, events);
		events.Clear();
		// Finger 2 moves from 200 to 240 while finger 1 stays at 100, so the gap widens from 100
		// to 140. That is a pinch of 40 around the midpoint (100 + 240) / 2 = 170.
		Run("down 1 100 400", "down 2 200 400", "move 2 240 400");
		Assert.Contains("pinch 40 at (170.0, 400.0)", events);
	}

	[Fact]
	public void MovingPastTheThresholdCancelsALongTouchAndAnIgnoredOrCancelledFingerIsDroppedOnlyOnce()
	{
		Start("SceneMain", Seed);
		List<string> events = Listen();
		// The long-touch threshold lies between a 4 px move, which still gives long, and a 6 px
		// move, which cancels it. The end then reports the moved position.
		Run("down 1 100 100", "move 1 104 100", "wait 1.2", "up 1");
		Assert.Contains("long (100.0, 100.0)", events);
		events.Clear();
		Run("down 1 100 100", "move 1 106 100", "wait 1.2", "up 1");
		Assert.DoesNotContain(events, e => e.StartsWith("long"));
		Assert.Contains("end (106.0, 100.0)", events);
		// A button routed through the Receiver puts its finger (0) on the ignore list.
		Run("click Resume");
		events.Clear();
		// Finger 0 is ignored for exactly one touch: the first down/up gives nothing, and the next
		// one is reported.
		Run("down 0 50 50", "up 0");
		Assert.Empty(events);
		Run("down 0 70 70", "up 0");
		Assert.Equal(new[] { "began (70.0, 70.0)", "end (70.0, 70.0)" }, events);
		events.Clear();
		Run("down 2 10 10");
		// Cancelling finger 2 silences only its current touch: the following up gives no end, and
		// the next touch on that finger is reported in full.
		InputController.TouchCancel(2, false);
		Run("up 2", "down 2 20 20", "move 2 30 20", "up 2");
		Assert.Equal(new[] { "began (10.0, 10.0)", "began (20.0, 20.0)", "moved (10.0, 0.0)", "end (30.0, 20.0)" }, events);
	}
}

/// <summary>
/// Each test starts SceneMain with seed 3, loads level 1 and drives the player, enemies and HUD
/// frame by frame.
/// </summary>
public class LevelTests : FrameworkTest
{
	/// <summary>Where a burst of count enemies stands: on a figure of radius 10 around the start.</summary>
	static Vector2[] Burst(int count, int corners) => PositionFiguresGenerator.GeneratePositionArrayForPositionsInFigure(count,
		PositionFiguresGenerator.GenerateFigureForCountWithDistortionAtPoint(corners, new Vector2(10f, 10f), Vector2.zero));
	/// <summary>
	/// Enemies stand on the x–z plane, so positions are compared by those two coordinates only.
	/// </summary>
	static Vector2 Ground(Component c) => new Vector2(c.transform.position.x, c.transform.position.z);

	[Fact]
	public void ThePlayerSpawnsWithItsEquipmentAndEnemiesBurstOnTheFigureAndComeBackFromThePool()
	{
		const string axe = "0301020401";
		// Every stat is the base value plus the axe's bonus. The maximum damage of 46 is therefore
		// a base of 14 plus the axe's 32.
		StartLevel(() => GameState.instance.SaveData(EquipKey, new[] { "", "", "", "", axe, "" }));
		float[] bonus = ObjectFactory.GetItemStats(axe);
		for (int i = 0; i < bonus.Length; i++)
			Assert.Equal(Hero.baseStats[i] + bonus[i], Hero.stats[i]);
		Assert.Equal(46f, Hero.GetStat(kStat.StatMaximumDamage));

		// The first burst brings three enemies, each within 0.4 of a corner point of the
		// three-cornered figure.
		Until(() => Enemies().Length > 0, 1);
		NPC[] burst = Enemies();
		Assert.Equal(3, burst.Length);
		foreach (Vector2 p in Burst(3, 3))
			Assert.Contains(burst, n => Vector2.Distance(Ground(n), p) < 0.4f);

		// Once their health is set to 1, two of the three return to the pool inactive within 6 s.
		// One of those is reused within 8 s with health 18 and leaves the pool.
		foreach (NPC n in burst)
			n.SetStat(kStat.StatHealthPoints, 1f);
		Until(() => ObjectFactory.instance.unusedNPC.Count == 2, 6);
		NPC[] pooled = ObjectFactory.instance.unusedNPC.ToArray();
		Assert.All(pooled, n => Assert.False(n.gameObject.activeSelf));
		Until(() => pooled.Any(n => n.gameObject.activeSelf), 8);
		NPC back = pooled.Single(n => n.gameObject.activeSelf);
		Assert.Equal(18f, Health(back));
		Assert.DoesNotContain(back, ObjectFactory.instance.unusedNPC);
		// A pooled enemy is moved to the first place of the two-enemy burst, whose figure has a random
		// number of corners, and a copy stands on the second; every burst of the level data comes.
		Assert.Contains(Enumerable.Range(2, 14), corners => Vector2.Distance(Ground(back), Burst(2, corners)[0]) < 0.01f
			&& Enemies().Any(n => Vector2.Distance(Ground(n), Burst(2, corners)[1]) < 0.01f));
		// Enumerable.Range(2, 14) above tries figures of 2 to 15 corners. Six "Trying to create"
		// lines within 30 s mean every burst was requested.
		Until(() => CountPrinted("Trying to create") == 6, 30);
	}

	[Fact]
	public void PastTwentyEnemiesAliveTheNextBurstComesOnceSomeAreKilled()
	{
		Start("SceneMain", Seed);
		Run("click LoadLevel1");
		// Every enemy entry of level 0 is set to bursts of 10, so two bursts make 20 alive. The
		// third burst only comes after the active enemies are given health 0.
		GameSpecificData.instance.levelData[0].enemies.ForEach(e => e.burstCount = 10);
		Until(() => CountPrinted("Trying to create") == 2, 10);
		foreach (NPC n in Enemies().Where(n => n.gameObject.activeSelf))
			n.SetHealth(0f);
		Until(() => CountPrinted("Trying to create") == 3, 10);
	}

	[Fact]
	public void TheAnalogMovesAndTurnsThePlayerAndReleasingStopsIt()
	{
		StartLevel();
		Transform hero = Hero.transform;
		// Dragging the stick 60 px right for 1 s moves the player about 4 units along x and turns
		// it to yaw 90.
		Run("press Analog1", "drag Analog1 60 0", "wait 1");
		Assert.InRange(hero.position.x, 3.5f, 4.5f);
		Assert.Equal(90f, hero.eulerAngles.y, 1);
		// The player now heads along +z at yaw 0. Half a second covers about 2 units, the same
		// pace as before. Releasing the stick stops it and sets state 0.
		Run("drag Analog1 -60 60", "wait 0.5");
		Assert.InRange(hero.position.z, 1.5f, 2.5f);
		Assert.Equal(0f, hero.eulerAngles.y, 1);
		Run("release Analog1");
		Vector3 stop = hero.position;
		Run("wait 1");
		Assert.Equal(stop, hero.position);
		Assert.Equal(0, Hero.GetComponent<Animator>().GetInteger("CurrentPlayerState"));
	}

	[Fact]
	public void AttackStartsTheComboAClickInTheWindowChainsAndTheFinishReturnsToIdle()
	{
		StartLevel();
		Animator animator = Hero.GetComponent<Animator>();
		Func<(int state, int move)> now = () => (animator.GetInteger("CurrentPlayerState"), animator.GetInteger("CurrentComboMove"));
		// Attack clips last 0.6 s; the next move counts from half of the clip to its end.
		Run("click Attack");
		Assert.Equal((2, 1), now());
		// A second click at 0 s comes before the 0.3 s half-way point of the clip and changes
		// nothing. The clip then ends and both values return to 0.
		Run("click Attack");
		Assert.Equal((2, 1), now());
		Run("wait 0.6");
		Assert.Equal((0, 0), now());
		// The second click, at 0.35 s, falls inside the window and moves the combo to 2. Both
		// values are 0 again 0.7 s after that click.
		Run("click Attack", "wait 0.35", "click Attack", "wait 0.4");
		Assert.Equal((2, 2), now());
		Run("wait 0.3");
		Assert.Equal((0, 0), now());
		Assert.Equal(2, CountPrinted("Attack animation finished"));

		// Each attack swings the blade into a skeleton standing in reach.
		Until(() => Enemies().Any(n => n.animation.IsPlaying("attack")), 6);
		NPC target = Enemies().First(n => n.animation.IsPlaying("attack"));
		// Health is raised to 100 so each of three blows can be seen lowering it. The 0.7 s per
		// blow outlasts the 0.6 s clip.
		target.SetStat(kStat.StatHealthPoints, 100f);
		for (int i = 0; i < 3; i++)
		{
			float before = Health(target);
			Run("click Attack", "wait 0.7");
			Assert.True(Health(target) < before);
		}
	}

	[Fact]
	public void EnemiesWalkUpFaceAndHitThePlayerThroughItsArmourUntilItDies()
	{
		StartLevel();
		// With dodge at 100, every hit is avoided, so health is still 100 three seconds after the
		// first attack starts.
		Hero.SetStat(kStat.StatDodgeChance, 100f);
		Until(() => Enemies().Any(n => n.animation.IsPlaying("attack")), 6);
		Run("wait 3");
		Assert.Equal(100f, Health(Hero));
		// Armour 500 takes 90% off each 2-4 hit: up to three at once stay under one plain hit (1.96).
		Hero.SetStat(kStat.StatDodgeChance, 0f);
		Hero.SetStat(kStat.StatArmor, 500f);
		Until(() => Health(Hero) < 100f, 3);
		float hit = 100f - Health(Hero);
		Assert.InRange(hit, 0.2f, 1.2f);
		// Every enemy playing its attack stands within 1 unit of the player and faces it within 15
		// degrees on the ground plane.
		NPC[] attackers = Enemies().Where(n => n.animation.IsPlaying("attack")).ToArray();
		Assert.NotEmpty(attackers);
		foreach (NPC n in attackers)
		{
			Vector3 toHero = Hero.transform.position - n.transform.position;
			Assert.True(toHero.magnitude <= 1f);
			Assert.True(Vector3.Angle(new Vector3(n.transform.forward.x, 0, n.transform.forward.z), new Vector3(toHero.x, 0, toHero.z)) < 15f);
		}
		// All damage taken so far shows on one label over the player. The label reads minus the
		// health lost and sits within 1 px of the HUD anchor.
		HUDReusableText label = DamageLabels(Hero.hudOwner).Single();
		Assert.Equal(-hit, Number(label.label.text), 3);
		Assert.True(Vector2.Distance(OnScreen(Hero.hudOwner.hudPosition.position), UiOnScreen(label.transform)) < 1f);

		// At 0.5 health the next hit kills. The player then goes inactive, its health stops
		// changing, and every enemy stops its attack animation.
		Hero.SetStat(kStat.StatHealthPoints, 0.5f);
		Until(() => !Hero.isAlive, 3);
		Assert.True(Printed("Player is dead!!!"));
		Assert.False(Hero.gameObject.activeSelf);
		Run("wait 0.5");
		float dead = Health(Hero);
		Run("wait 3");
		Assert.Equal(dead, Health(Hero));
		Assert.All(Enemies(), n => Assert.False(n.animation.IsPlaying("attack")));
	}

	[Fact]
	public void TheSwordKillsAnEnemyWhichDropsItsCodePaysAndIsPooled()
	{
		StartLevel();
		// Equal minimum and maximum damage make every blow exactly 50.
		Hero.SetStat(kStat.StatMininumDamage, 50f);
		Hero.SetStat(kStat.StatMaximumDamage, 50f);
		Until(() => ObjectFactory.instance.unusedNPC.Count > 0, 6);
		NPC dead = ObjectFactory.instance.unusedNPC[0];
		Assert.False(dead.gameObject.activeSelf);
		// The expected value works out as follows: armour 5 takes 0.9 × 5 / 500 = 0.9% off, so the
		// blow is 49.55 and health ends at 18 − 49.55 = −31.55.
		Assert.Equal(18f - 50f * (1f - 0.9f * 5f / 500f), Health(dead), 3);
		// The kill pays 5 coins and 10 experience.
		Assert.Equal(5f, FinanceSystem.instance.coinSystem.GetCurrentValue());
		Assert.Equal(10f, FinanceSystem.instance.experienceSystem.GetCurrentValue());
		// The drop's code is taken from the last "Generated item code:" line, and the item with
		// that code lies where the enemy died.
		string code = EngineHost.transcript.Last(l => l.Contains("Generated item code: ")).Split(' ').Last();
		Item drop = All<Item>().Single(i => i.itemCode == code);
		Assert.True(Vector3.Distance(drop.transform.position, dead.transform.position) < 0.01f);
	}

	/// <summary>Puts an item on the player and lets a frame pass for the pick-up.</summary>
	Item DropOnPlayer(string code)
	{
		// The item is returned only if it still lies in the world with no parent; null means it
		// was picked up.
		ObjectFactory.instance.CreateItem(code, Hero.transform.position);
		Run("wait 0.1");
		return All<Item>().SingleOrDefault(i => i.itemCode == code && i.transform.parent == null);
	}

	[Fact]
	public void WalkingIntoAnItemEquipsItOrStoresItAndAFullInventoryLeavesItLying()
	{
		// The eleven saved codes fill slots 0 to 10, leaving only slot 11 free.
		StartLevel(() => GameState.instance.SaveData(InventoryKey, Enumerable.Repeat("0000000000", 11).ToArray()));
		// The first weapon is equipped at once and saved at the weapon index. The second goes into
		// slot 11. With all 12 slots full, the third stays on the ground, still active.
		Assert.Null(DropOnPlayer("0100000000"));
		Assert.Equal("0100000000", Weapon);
		Assert.Equal("0100000000", Codes(EquipKey, 6)[WeaponSlot]);
		Assert.Equal("0100000000", SlotCode("EquipWeapon"));
		Assert.Null(DropOnPlayer("0200000000"));
		Assert.Equal("0200000000", Codes(InventoryKey, 12)[11]);
		Assert.Equal("0200000000", SlotCode("InvSlot11"));
		Assert.True(DropOnPlayer("0300000000").gameObject.activeInHierarchy);
		Assert.DoesNotContain("0300000000", Codes(InventoryKey, 12));
	}

	[Fact]
	public void InventorySlotsSelectSwapEquipAndUnequipAndAllIsRestoredOnRestart()
	{
		const string a = "0100000000", b = "0600000000";
		StartLevel(() => GameState.instance.SaveData(InventoryKey, new[] { a, b }));
		// Pressing a slot gives it the SelectedSlot sprite. Dragging 70 px right drops it on slot
		// 1, and the two codes swap, in the saved list too.
		Run("press InvSlot0");
		Assert.Equal("SelectedSlot", Session.FindActive("InvSlot0").GetComponent<UISprite>().spriteName);
		Assert.True(Shown("InventorySelection"));
		Run("drag InvSlot0 70 0", "release InvSlot0");
		Assert.Equal(new[] { b, a }, new[] { SlotCode("InvSlot0"), SlotCode("InvSlot1") });
		Assert.Equal(new[] { b, a }, Codes(InventoryKey, 2));

		// Dragging a to the weapon slot equips it and empties slot 1. Double-clicking the weapon
		// puts it back in slot 1, and double-clicking slot 0 equips b.
		Run("press InvSlot1", "drag InvSlot1 210 240", "release InvSlot1");
		Assert.Equal(a, SlotCode("EquipWeapon"));
		Assert.Equal(new[] { b, "" }, Codes(InventoryKey, 2));
		Run("doubleclick EquipWeapon");
		Assert.Equal("", Weapon);
		Assert.Equal(new[] { b, a }, Codes(InventoryKey, 2));
		Run("doubleclick InvSlot0");
		Assert.Equal(b, Codes(EquipKey, 6)[WeaponSlot]);
		Assert.Equal(new[] { "", a }, Codes(InventoryKey, 2));

		// A fresh start restores both the inventory and the equipped weapon from saved data.
		StartLevel();
		Assert.Equal(new[] { "", a, b }, new[] { SlotCode("InvSlot0"), SlotCode("InvSlot1"), SlotCode("EquipWeapon") });
		Assert.Equal(b, Weapon);
	}

	static bool InView(NPC n)
	{
		// Only points strictly inside the screen count as in view; a point exactly on an edge is
		// out.
		Vector2 p = OnScreen(n.transform.position);
		return p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height;
	}
	static bool Lit(Component c) => c.GetComponent<UISprite>().enabled;

	static void LifebarsFollow()
	{
		// Each enemy needs some lifebar within 1 px of its screen position; which bar belongs to
		// which enemy is not checked.
		foreach (NPC n in Enemies())
			Assert.Contains(All<UILifebar>(), bar => Vector2.Distance(UiOnScreen(bar.transform), OnScreen(n.transform.position)) < 1f);
	}

	[Fact]
	public void DamageNumbersFloatAndAddUpLifebarsFollowAndOffscreenEnemiesGetIconsAndEdgeArrows()
	{
		StartLevel();
		// One extra frame runs so that the HUD, minimap and indicators update after all three
		// enemies exist.
		Until(() => Enemies().Length == 3, 1);
		Run("wait 0");
		NPC[] away = Enemies().Where(n => !InView(n)).ToArray();
		Assert.Equal(2, away.Length);
		Assert.Equal(2, All<UIMinimapIcon>().Count(Lit));
		UIOffscreenIndicator[] arrows = All<UIOffscreenIndicator>().Where(Lit).ToArray();
		Assert.Equal(2, arrows.Length);
		foreach (NPC enemy in away)
		{
			// The direction is taken from the screen centre (240, 400). An arrow must point the
			// same way and sit on an edge, with |x| = 240 or |y| = 400.
			Vector2 toward = (OnScreen(enemy.transform.position) - new Vector2(240f, 400f)).normalized;
			Assert.Contains(arrows, a => Vector2.Distance(toward, ((Vector2)a.transform.localPosition).normalized) < 0.045f
				&& (Mathf.Abs(Mathf.Abs(a.transform.localPosition.x) - 240f) < 0.01f || Mathf.Abs(Mathf.Abs(a.transform.localPosition.y) - 400f) < 0.01f));
		}
		LifebarsFollow();

		// Once the player is hit the enemies are close: all are on screen, and no icon or arrow is
		// lit.
		Until(() => Health(Hero) < 100f, 6);
		LifebarsFollow();
		Assert.All(Enemies(), n => Assert.True(InView(n)));
		Assert.DoesNotContain(All<UIMinimapIcon>(), Lit);
		Assert.DoesNotContain(All<UIOffscreenIndicator>(), Lit);
		HUDReusableText label = DamageLabels(Hero.hudOwner).Single();
		float y = label.label.transform.localPosition.y;
		// One hit is at most 4 less 2% armour: a label under -4 has added up two.
		Until(() => Number(label.label.text) < -4f, 1);
		Run("wait 0.2");
		// The label has risen during the 0.2 s.
		Assert.True(label.label.transform.localPosition.y > y);
		// Labels taken again from the pool show their numbers too.
		for (int i = 0; i < 180; i++, Run("wait 0"))
			Assert.DoesNotContain(All<HUDReusableText>(), c => c.activated && c.label.alpha == 0f);
		// A label freed early by its owner and taken by another keeps its whole lifetime (2 s).
		HUDComponent text = HUDManager.instance.CreateHUDOwner(Vector3.zero, 0.5f).SetValue(kHUDComponentType.HUDComponentTypeStaticText, "a");
		// The short-lived owner frees its label before 0.6 s, and SetValue on the player's owner
		// then takes that same component. It is still active 1.8 s after reuse, which is 2.4 s
		// after it was first made.
		Run("wait 0.6");
		Assert.Same(text, Hero.hudOwner.SetValue(kHUDComponentType.HUDComponentTypeStaticText, "b"));
		Run("wait 1.8");
		Assert.True(text.activated);
		// A lifebar hidden in the middle of an animation animates again when shown.
		UILifebar bar = All<UILifebar>()[0];
		// The bar is hidden 0.1 s into its animated move to 0.5, shown again and set to 0.2; it
		// reaches 0.2 within 0.5 s.
		bar.SetValue(0.5f, true);
		Run("wait 0.1");
		bar.gameObject.SetActive(false);
		bar.gameObject.SetActive(true);
		bar.SetValue(0.2f, true);
		Run("wait 0.5");
		Assert.Equal(0.2f, bar.GetValue());
	}

	[Fact]
	public void LightFeetsAddsItsBonusOnceWhenStackedAndDispellingTakesItOff()
	{
		StartLevel();
		// The bonus is half the base move speed.
		float speed = Hero.GetStat(kStat.StatMoveSpeed), bonus = Hero.GetBaseStat(kStat.StatMoveSpeed) * 0.5f;
		SSGlobal.instance.AddPowerToTarget(Hero, kPowerID.PowerLightFeets);
		Run("wait 1");
		SSGlobal.instance.AddPowerToTarget(Hero, kPowerID.PowerLightFeets);
		// A second cast 1 s later does not add the bonus again. Dispelling removes it, and it has
		// not returned 6 s later.
		Assert.Equal(speed + bonus, Hero.GetStat(kStat.StatMoveSpeed));
		Hero.localPowerController.powers[(int)kPowerID.PowerLightFeets].OnDispel();
		Assert.Equal(speed, Hero.GetStat(kStat.StatMoveSpeed));
		Run("wait 6");
		Assert.Equal(speed, Hero.GetStat(kStat.StatMoveSpeed));
	}

	[Fact]
	public void TheCameraFollowsThePlayer()
	{
		StartLevel();
		Run("press Analog1", "drag Analog1 60 0", "wait 1.5", "release Analog1", "wait 2");
		// The camera settles 5 up and 10 back along z from the player, plus one unit along the
		// player's facing, within 0.05.
		Vector3 behind = Hero.transform.position + new Vector3(0f, 5f, -10f) + Hero.transform.forward;
		Assert.True(Vector3.Distance(behind, CameraFollow.instance.transform.position) < 0.05f);
	}
}

/// <summary>
/// These rules are checked on the systems directly once a level has loaded, without playing.
/// </summary>
public class LevelRuleTests : FrameworkTest
{
	[Fact]
	public void ItemCodesDecodeIntoStatsAndNamesFromTheGameData()
	{
		StartLevel();
		// The ten digits split into five two-digit fields: 03 01 02 04 01.
		Assert.Equal(new[] { 3, 1, 2, 4, 1 }, ObjectFactory.GetDecodedItem("0301020401"));
		float[] stats = ObjectFactory.GetItemStats("0301020401");
		// Imperial Axe 8-16, Electric +0.1 attack speed, of Blood +10 health, all doubled at level 1.
		Assert.Equal(new[] { 16f, 32f, 0.2f, 20f }, new[] { kStat.StatMininumDamage, kStat.StatMaximumDamage, kStat.StatAttackSpeed, kStat.StatHealthPoints }.Select(k => stats[(int)k]));
		Assert.Equal("Electric Imperial Axe of Blood +1", ObjectFactory.GetItemName("0301020401"));
		// A code whose last field is 00 gets no "+" suffix in its name.
		Assert.Equal("Burning Wooden Axe of Fox", ObjectFactory.GetItemName("0001010100"));
		Assert.Equal(7f, ObjectFactory.GetItemStats("0001010100")[(int)kStat.StatMaximumDamage]);
	}

	[Fact]
	public void DropCodesAreEmptyOrTenDigitsWithinTheTable()
	{
		StartLevel();
		DropSystem drop = DropSystem.instance;
		// Two hundred draws at value 60 must include both empty codes and real ones.
		string[] codes = Enumerable.Range(0, 200).Select(i => drop.GenerateItemForValue(60)).ToArray();
		Assert.Contains("", codes);
		Assert.Contains(codes, c => c != "");
		foreach (string code in codes.Where(c => c != ""))
		{
			Assert.Matches("^[0-9]{10}$", code);
			int[] f = ObjectFactory.GetDecodedItem(code);
			// A code's cost is its item value, plus one quality value for each quality step above
			// 0 (up to two), plus both attribute values. The total may exceed the requested 60 by
			// at most 12.
			int spent = drop.itemValues[f[0]] + (f[1] > 0 ? drop.qualityValues[0] : 0) + (f[1] > 1 ? drop.qualityValues[1] : 0) + drop.attributeA[f[2]] + drop.attributeB[f[3]];
			Assert.InRange(f[1], 0, 2);
			Assert.InRange(f[4], 0, drop.maxLevel);
			Assert.True(spent <= 72, code);
			Assert.NotEmpty(ObjectFactory.GetItemName(code));
		}
	}

	[Fact]
	public void DamageReceivedGoesThroughDodgeBlockAndArmourAndDamageCausedUsesTheTargetsArmour()
	{
		StartLevel();
		DamageSystem damage = DamageSystem.instance;
		Hero.SetStat(kStat.StatArmor, 0f);
		// With no armour the hit passes whole, and dodge 100 makes it 0. Armour takes 0.9 × armour
		// / 500 off: 250 removes 45%, turning 10 into 5.5. Armour 5000 still gives 1, which is 90%
		// off.
		Assert.Equal(10f, damage.CalculateDamageReceived(10f));
		Hero.SetStat(kStat.StatDodgeChance, 100f);
		Assert.Equal(0f, damage.CalculateDamageReceived(10f));
		Hero.SetStat(kStat.StatDodgeChance, 0f);
		Hero.SetStat(kStat.StatArmor, 250f);
		Assert.Equal(5.5f, damage.CalculateDamageReceived(10f), 4);
		Hero.SetStat(kStat.StatArmor, 5000f);
		Assert.Equal(1f, damage.CalculateDamageReceived(10f), 4);
		Hero.SetStat(kStat.StatArmor, 0f);
		// A certain block with blockModifier 0.5 halves the hit.
		Hero.SetStat(kStat.StatBlockChance, 100f);
		Hero.blockModifier = 0.5f;
		Assert.Equal(5f, damage.CalculateDamageReceived(10f), 4);

		Hero.SetStat(kStat.StatArmor, 500f);
		// Caused damage uses the target's armour as passed in, not the player's 500: 250 gives
		// 5.5, and 0 leaves the full 10.
		Assert.Equal(5.5f, damage.CalculateDamageCaused(10f, 250), 4);
		Assert.Equal(10f, damage.CalculateDamageCaused(10f, 0), 4);
	}

	[Fact]
	public void ADragMovesAnItemToAnEmptySlotAWrongEquipmentSlotRefusesItAndAnEmptiedSlotTakesNoTouch()
	{
		StartLevel(() => GameState.instance.SaveData(InventoryKey, new[] { "0100000000" }));
		Transform slot = Session.FindActive("InvSlot0").transform;
		// A 20 px drag reaches no other slot, so the item snaps back to its slot's position.
		Run("press InvSlot0", "drag InvSlot0 20 0", "release InvSlot0");
		Assert.Equal(slot.localPosition, slot.GetComponent<InventorySlot>().inventoryItem.transform.localPosition);
		// A weapon dropped on the helm slot is refused and stays in slot 0.
		Run("press InvSlot0", "drag InvSlot0 0 240", "release InvSlot0");
		Assert.Equal("0100000000", SlotCode("InvSlot0"));
		Assert.False(EquipmentController.instance.IsSlotOccupied(kEquipmentSlot.EquipmentSlotHelm));
		Assert.Equal("", SlotCode("EquipHelm"));
		// A drag of (140, 70) lands on slot 8, and the saved list holds the code at index 8.
		Run("press InvSlot0", "drag InvSlot0 140 70", "release InvSlot0");
		Assert.Equal(new[] { "", "0100000000" }, new[] { SlotCode("InvSlot0"), SlotCode("InvSlot8") });
		Assert.Equal("0100000000", Codes(InventoryKey, 12)[8]);
		// After Init with no item the slot is empty, and pressing it is refused with the printed
		// message.
		Session.FindActive("InvSlot8").GetComponent<InventorySlot>().Init(null, 8);
		Run("press InvSlot8");
		Assert.True(Printed("? InvSlot8 cannot be touched now"));
	}
}
