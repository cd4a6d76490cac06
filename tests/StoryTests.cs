// Story mode: a level loads, shots fly and land, chains burst, the grid shifts, wins and losses,
// and the grid rules they rest on.
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class StoryTests : ShooterTest
{
	[Fact]
	public void ALevelSlidesInWithItsTopRowsTheWinStoneTheGunAndTheLabels()
	{
		StartMenu();
		PlayLevel(1);
		Assert.Equal("StoryMode", Application.loadedLevelName);
		// After sliding in, the grid rests at y 5.525; only rows 0 to 4 hold pieces, with the win
		// stone in row 4.
		Assert.Equal(5.525f, Grid.transform.position.y, 3);
		for (int v = 0; v < Grid.gridHeight; v++)
			Assert.Equal(v < 5, Grid.HasElementInLine(v));
		Assert.Equal(4, WinStoneSlot().v);
		Assert.Equal(-4.2f, GunController.instance.transform.position.y, 3);
		Assert.True(GunController.instance.bulletsParent.childCount >= 3);
		Assert.Equal("L\n1", Label("InGameLevel"));
		Run("wait 2");
		// PlayLevel waits 3 s and this waits 2 more, so the level clock reads 00:05.
		Assert.Equal("Your Time:\n00:05", Label("InGameYourTime"));
		Assert.StartsWith("Best Time:\n", Label("InGameBestTime"));
	}

	[Fact]
	public void AShotBouncesOffAWallAndSettlesNextToThePieceItHits()
	{
		StartMenu();
		PlayLevel(1);
		GridElement shot = Load(kGridElementID.Angry);
		// A tap this far left sends the shot into the side wall, so both the shot sound and the
		// wall sound are printed.
		Run("tap 20 300", "wait 2");
		Assert.True(Printed("[sound] Shoot/Shoot"));
		Assert.True(Printed("[sound] Shoot/HitWall"));
		// The landing slot is found through the shot's new parent, since settling reparents the
		// element into the slot at zero position.
		GridSlot landed = shot.transform.parent.GetComponent<GridSlot>();
		Assert.Same(shot, landed.gridElement);
		Assert.Equal(Vector3.zero, shot.transform.localPosition);
		Assert.NotEmpty(Grid.GetNeighbors(landed.v, landed.h));
	}

	[Fact]
	public void ThreeOfAKindBurstADerpinaClearsItsNeighboursAndLoosePiecesFall()
	{
		StartMenu();
		PlayLevel(1);
		// Rows 3 and 4 get one kind, with two Trolls placed so that a third Troll landing beside
		// 4,1 forms a chain of three.
		Fill(3, 4, kGridElementID.Pedo);
		Put(3, 0, kGridElementID.Troll);
		Put(4, 1, kGridElementID.Troll);
		GridElement hanging = Slot(4, 0).gridElement;
		Load(kGridElementID.Troll);
		ShootAt(4, 1);
		Assert.True(Printed("[sound] okey_mind1"));
		// The chain clears 3,0, 4,1 and the landing slot 5,1, and 4,0, left hanging, falls with
		// its sprite switched to Lol.
		Assert.True(Slot(3, 0).isEmpty && Slot(4, 1).isEmpty && Slot(5, 1).isEmpty);
		Assert.True(Printed("[sound] LOL1"));
		Assert.True(Slot(4, 0).isEmpty);
		Assert.Equal("Lol", hanging.GetComponent<SpriteRenderer>().sprite.name);
		Load(kGridElementID.Derpina);
		// The Derpina burst clears 4,3, 4,4 and its own landing slot 5,3, yet leaves 3,3 in place.
		ShootAt(4, 4);
		Assert.True(Printed("[sound] MEGUSTA1"));
		Assert.True(Slot(4, 3).isEmpty && Slot(4, 4).isEmpty && Slot(5, 3).isEmpty);
		Assert.False(Slot(3, 3).isEmpty);
	}

	[Fact]
	public void TheGridShiftsAfterTheShotTimerAndAfterEnoughShots()
	{
		StartMenu();
		PlayLevel(1);
		GridSlot top = Slot(0, 0);
		string clock = Label("AimClock");
		Run("wait 2");
		Assert.Matches("^00:[0-9][0-9]$", Label("AimClock"));
		// Both values are fixed-width "00:ss" text, so an ordinal comparison is enough to show the
		// clock counting down.
		Assert.True(string.CompareOrdinal(Label("AimClock"), clock) < 0);
		WaitUntil(() => Printed("[sound] GridShift"), 20);
		// Slot objects move with the shift: the old top-left slot now sits at row 1 and its v is
		// updated to match.
		Assert.Same(top, Slot(1, 0));
		Assert.Equal(1, top.v);
		// Replacing the win stone means none of the ten shots can end the level, so the second
		// GridShift comes from the shot count alone.
		Put(WinStoneSlot().v, WinStoneSlot().h, kGridElementID.Pedo);
		for (int shot = 0; shot < 10; shot++)
		{
			Load(kGridElementID.Angry);
			Run("tap " + (100 + shot * 30) + " 600", "wait 0.6");
		}
		Assert.Equal(2, CountPrinted("[sound] GridShift"));
	}

	[Fact]
	public void HittingTheWinStoneWinsUnlocksTheNextLevelAndSavesTheTime()
	{
		StartMenu();
		PlayLevel(1);
		UpgradesController.instance.upgrade[(int)kUpgradeID.ChanceOfShatter] = 100;
		GridSlot stone = WinStoneSlot();
		Load(kGridElementID.Angry);
		ShootAt(stone.v, stone.h);
		Run("wait 5");
		Assert.True(ViewOpen(5));
		// Winning level 1 saves an unlocked count of 2 and one upgrade point.
		Assert.Equal(2, Saved(DB.STAT_UNLOCKED_LEVELS));
		Assert.Equal(1, Saved(DB.STAT_UPGRADE_POINTS));
		Assert.Equal("NEW QUOTE", Label("InMenuQuoteTitle"));
		Assert.Equal("Quote of level 1.", Label("InMenuQuote"));
		Assert.Equal("Points: 1", Label("VictoryPoints"));
		string time;
		GameState.instance.LoadData("StatTimeForLevel_1", out time, "");
		// The saved time equals the shown time with its "Your Time: " prefix removed.
		Assert.Equal(Label("InMenuYourTime").Replace("Your Time: ", ""), time);
		Assert.True(MenuController.instance.record.activeSelf);
		Run("click MenuVictory", "wait 3");
		// The record marker is on after the win and is cleared once MenuVictory is clicked.
		Assert.False(MenuController.instance.record.activeSelf);
	}

	[Fact]
	public void LosingFadesHidesTheGridAndGunAndShowsThePoints()
	{
		StartMenu();
		PlayLevel(1);
		// With no shots fired, the grid keeps shifting until a piece reaches row finishGameAt,
		// which ends the game within 90 s.
		WaitUntil(() => GameController.instance.gameOver, 90);
		Assert.True(Grid.HasElementInLine(Grid.finishGameAt));
		Run("wait 2");
		// The black screen is fully opaque 2 s after the loss; 3 s later the grid and gun are off
		// and view 7 shows the points.
		Assert.Equal(1f, MenuController.instance.blackSceen.alpha, 2);
		Run("wait 3");
		Assert.False(Grid.gameObject.activeSelf);
		Assert.False(GunController.instance.gameObject.activeSelf);
		Assert.True(ViewOpen(7));
		Assert.Equal("Points: 0", Label("StoryPoints"));
	}

	[Fact]
	public void NextLevelLoadsTheNextRetryTheSameAndNothingPastTheLast()
	{
		StartMenu();
		PlayLevel(1);
		UpgradesController.instance.upgrade[(int)kUpgradeID.ChanceOfShatter] = 100;
		Load(kGridElementID.Angry);
		ShootAt(WinStoneSlot().v, WinStoneSlot().h);
		Run("wait 5");
		// With the current level at 27, NextLevel is refused with the refusal sound and no loading
		// starts; at 4 it loads level 5.
		GameController.instance.currentLevel = 27;
		Run("click NextLevel", "wait 1");
		Assert.True(Printed("[sound] Click/canttouchme"));
		Assert.False(Loader.instance.loading);
		GameController.instance.currentLevel = 4;
		Run("click NextLevel", "wait 3");
		Assert.Equal("L\n5", Label("InGameLevel"));
		WaitUntil(() => ViewOpen(7), 90);
		// Level 5 is lost by waiting, and RetryStory then reloads the same level with its shift
		// interval of 9 and the game-over flag cleared.
		Run("wait 1.5", "click RetryStory", "wait 3");
		Assert.Equal(5, GameController.instance.currentLevel);
		Assert.Equal(9, GameController.instance.shiftGridEvery);
		Assert.False(GameController.instance.gameOver);
		Assert.Equal("StoryMode", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeAndAimingUntilResumed()
	{
		StartMenu();
		PlayLevel(1);
		Run("click Pause");
		// While paused the time scale is 0, so a tap fires nothing and the aim clock does not
		// move; a second Pause click restores scale 1 and the same tap fires.
		Assert.Equal(0f, Time.timeScale);
		string clock = Label("AimClock");
		Run("tap 240 700", "wait 2");
		Assert.False(Printed("[sound] Shoot/Shoot"));
		Assert.Equal(clock, Label("AimClock"));
		Run("click Pause", "tap 240 700");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Printed("[sound] Shoot/Shoot"));
	}

	static string[] Places(GridSlot[] slots)
	{
		// Sorted "v,h" strings let the assertions ignore the order in which slots are returned.
		return slots.Select(s => s.v + "," + s.h).OrderBy(x => x).ToArray();
	}

	[Fact]
	public void NeighboursFollowTheWideAndNarrowRowsAlsoAfterAShift()
	{
		StartMenu();
		PlayLevel(1);
		// Before the shift, even rows are the wide ones with six slots and odd rows have five, so
		// 2,5 is the last slot of a wide row and 1,0 touches two slots in each wide row around it.
		Assert.Equal(new[] { "1,0", "2,1", "3,0" }, Places(Grid.GetNeighbors(2, 0)));
		Assert.Equal(new[] { "1,4", "2,4", "3,4" }, Places(Grid.GetNeighbors(2, 5)));
		Assert.Equal(new[] { "0,0", "0,1", "1,1", "2,0", "2,1" }, Places(Grid.GetNeighbors(1, 0)));
		Assert.Equal(new[] { "2,2", "2,3", "3,1", "3,3", "4,2", "4,3" }, Places(Grid.GetNeighbors(3, 2)));
		// Row 4 is wide, so its lower neighbours in the narrow row 5 are h-1 and h, here 5,1 and
		// 5,2.
		Assert.Equal(new[] { "5,1", "5,2" }, Places(Grid.GetEmptyNeighbors(4, 2)));
		GridSlot corner = Slot(0, 0);
		Grid.ShiftDown();
		Assert.Same(corner, Slot(1, 0));
		for (int v = 0; v < Grid.gridHeight; v++)
		{
			// After ShiftDown the widths swap, with even rows at five and odd rows at six, and
			// every slot's v and h are updated to its new place.
			Assert.Equal(v % 2 == 0 ? 5 : 6, Grid.gSlots[v].Length);
			for (int h = 0; h < Grid.gSlots[v].Length; h++)
				Assert.True(Slot(v, h).v == v && Slot(v, h).h == h);
		}
		// 1,0 is now the edge of a wide row and has only three neighbours.
		Assert.Equal(new[] { "0,0", "1,1", "2,0" }, Places(Grid.GetNeighbors(1, 0)));
	}

	[Fact]
	public void ChainsNeedThreeAlikeADerpinaMatchesAnyAndOnlyLoosePiecesDrop()
	{
		StartMenu();
		PlayLevel(1);
		Fill(2, 4, kGridElementID.Pedo);
		Put(4, 0, kGridElementID.Troll);
		Put(4, 1, kGridElementID.Troll);
		// Two alike are not enough: ChainReaction returns null and leaves both slots unchained and
		// filled.
		Assert.Null(Grid.ChainReaction(4, 0));
		Assert.False(Slot(4, 0).isChained || Slot(4, 1).isChained || Slot(4, 0).isEmpty);
		Put(4, 1, kGridElementID.Derpina);
		Put(3, 0, kGridElementID.Troll);
		Slot(2, 0).CreateWinStone();
		// The Derpina at 4,1 completes a chain with the two Trolls, and victory turns true even
		// though the stone at 2,0, beside 3,0, is not in the returned chain.
		Assert.Equal(new[] { "3,0", "4,0", "4,1" }, Places(Grid.ChainReaction(4, 0)));
		Assert.True(GameController.instance.victory);
		Put(5, 0, kGridElementID.Pff);
		Put(5, 4, kGridElementID.Pff);
		GridSlot[] dropped = null;
		// The handler stays subscribed, and each drop overwrites dropped with the latest group.
		GameEvents.gridElementDrop += slots => dropped = slots;
		Grid.DropDisconectedElements();
		// Only 5,0 is reported as dropped; 5,4 and 4,2 stay filled.
		Assert.Equal(new[] { "5,0" }, Places(dropped));
		Assert.False(Slot(5, 4).isEmpty || Slot(4, 2).isEmpty);
		foreach (GridSlot s in Grid.GetNeighbors(1, 0))
			s.Deactivate(kGridElementDeactivateType.Simple);
		Grid.DropDisconectedElements();
		Assert.Equal(new[] { "1,0" }, Places(dropped));
	}
}
