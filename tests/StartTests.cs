// The game's start: boot, menus, scene loading, level select and Back.
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	static int AlwaysAliveCount()
	{
		// Counts every live object with this name, so a duplicate left behind by a scene reload
		// would show up as 2.
		return EngineHost.Objects().Count(o => o.name == "_AlwaysAlive");
	}

	[Fact]
	public void BootCreatesTheKeptObjectOnceAndOpensTheMainMenuAfterTheDelay()
	{
		Start();
		Assert.Equal(1, AlwaysAliveCount());
		// With the menu turned off, the main view is still closed after 0.5 s and open after 2 s
		// more, which shows its opening delay.
		MenuController.instance.TurnOffCurrentMenu();
		Run("wait 0.5");
		Assert.False(ViewOpen(0));
		Run("wait 2");
		Assert.True(ViewOpen(0));
		new GameObject("Loader").AddComponent<Loader>();
		PlayLevel(1);
		Assert.Equal("StoryMode", Application.loadedLevelName);
		// Returning to GameMenu reloads the menu scene, yet the kept object is still counted once.
		Run("wait 60", "click MenuStory", "wait 3.5");
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Assert.Equal(1, AlwaysAliveCount());
		Assert.True(ViewOpen(0));
	}

	[Fact]
	public void MenuActionsOpenWithABounceGoBackAndRefuseWhileAnimating()
	{
		StartMenu();
		Run("click StoryButton");
		Transform levels = MenuController.instance.viewsArray[1].obj.transform;
		Assert.True(MenuController.instance.animating);
		// The levels view is still animating, so this Back click is refused with the refusal sound
		// instead of acting.
		Run("click BackLevels");
		Assert.True(Printed("[sound] Click/canttouchme"));
		List<float> heights = new List<float>();
		// Records the view's vertical scale over 80 frames: a bounce means it passes 0.97, later
		// dips below 0.9, and ends at exactly one.
		for (int i = 0; i < 80; i++)
		{
			EngineHost.Frame();
			heights.Add(levels.localScale.y);
		}
		int top = heights.FindIndex(y => y > 0.97f);
		Assert.True(top >= 0 && heights.Skip(top).Any(y => y < 0.9f), "the view bounces in");
		Assert.Equal(Vector3.one, levels.localScale);
		Assert.False(ViewOpen(0));
		// Once the animation is over, the same Back click is accepted and returns to the main
		// view.
		Run("click BackLevels", "wait 1.5");
		Assert.True(ViewOpen(0));
		Assert.False(ViewOpen(1));
	}

	[Fact]
	public void LoaderActionTurnsTheViewOffAndLoadsWithACyclingLabel()
	{
		StartMenu();
		List<string> events = new List<string>();
		Loader.loadingBegan += scene => events.Add("began " + scene);
		Loader.loadingFinish += scene => events.Add("finish " + scene);
		Run("click EndlessButton", "wait 1.5", "click PlayEndless");
		HashSet<string> labels = new HashSet<string>();
		// Stops as soon as loading ends, or after 40 steps of 0.05 s of game time, collecting each
		// label text so the cycling dots can be checked.
		for (int i = 0; i < 40 && Loader.instance.loading; i++)
		{
			Run("wait 0.05");
			labels.Add(Label("LoadingLabel"));
		}
		Assert.Contains("Loading.", labels);
		Assert.Contains("Loading..", labels);
		Assert.False(ViewOpen(10));
		// Each event fires once, with began before finish.
		Assert.Equal(new[] { "began EndlessMode", "finish EndlessMode" }, events);
		Assert.Equal("EndlessMode", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectShowsTheUnlockedLevelsAndRefusesLockedOnes()
	{
		StartMenu();
		Run("click StoryButton", "wait 1.5");
		Assert.Equal("1", Label("Level1Number"));
		Assert.Equal("00:00", Label("Level1Time"));
		Assert.False(Shown("Level1Lock"));
		Assert.True(Shown("Level2Lock"));
		Run("click Level2", "wait 1");
		Assert.True(Printed("[sound] Click/canttouchme"));
		Assert.Equal("GameMenu", Application.loadedLevelName);
		// The time and the unlocked count of 2 are saved, then Start reruns on the same data
		// folder, which shows both values persist across a restart.
		GameState.instance.SaveData("StatTimeForLevel_1", "01:05");
		GameState.instance.SaveData(DB.STAT_UNLOCKED_LEVELS, 2);
		Start();
		Run("wait 2.5", "click StoryButton", "wait 1.5");
		Assert.Equal("01:05", Label("Level1Time"));
		Assert.False(Shown("Level2Lock"));
		// Level1 is clicked right after Level2 without a wait, and level 2 still loads, so the
		// second click does not replace the first.
		Run("click Level2", "click Level1", "wait 3");
		Assert.Equal("L\n2", Label("InGameLevel"));
	}

	[Fact]
	public void BackQuitsOnlyInTheMenuScene()
	{
		StartMenu();
		PlayLevel(1);
		// Escape inside a level leaves the session running; only in the menu scene does it set
		// Quit.
		Run("key Escape");
		Assert.False(session.Quit);
		Start();
		Run("key Escape");
		Assert.True(session.Quit);
	}
}
