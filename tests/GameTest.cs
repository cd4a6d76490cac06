// Shared start-up for the tests: each test plays the host's scenes from a fresh data folder and
// drives them with the commands a player types.
using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	protected Session session;

	/// <summary>Starts (or restarts) the program on this test's data folder.</summary>
	protected void Start(string scene = "GameMenu", int seed = 1)
	{
		session = new Session(scene, data, seed, null);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
			session.Run(command);
	}

	/// <summary>From the start to the opened main menu.</summary>
	protected void StartMenu(int seed = 1)
	{
		Start("GameMenu", seed);
		Run("wait 2.5");
	}

	/// <summary>From the main menu into a story level.</summary>
	protected void PlayLevel(int level)
	{
		Run("click StoryButton", "wait 1.5", "click Level" + level, "wait 3");
	}

	/// <summary>Lets the game run until the condition holds, for at most the given game time.</summary>
	protected void WaitUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds && !condition(); t += 0.5f)
			Run("wait 0.5");
		Assert.True(condition(), "waited " + seconds + " s");
	}

	protected static bool Printed(string text)
	{
		return EngineHost.transcript.Any(line => line.Contains(text));
	}

	protected static int CountPrinted(string text)
	{
		return EngineHost.transcript.Count(line => line.Contains(text));
	}

	protected static string Label(string name)
	{
		GameObject go = Session.FindActive(name);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	protected static bool Shown(string name)
	{
		return Session.FindActive(name) != null;
	}

	protected static bool ViewOpen(int index)
	{
		return MenuController.instance.viewsArray[index].obj.activeInHierarchy;
	}

	protected static int Saved(string key)
	{
		int value;
		GameState.instance.LoadData(key, out value, 0);
		return value;
	}

	public void Dispose()
	{
		if (Directory.Exists(data))
			Directory.Delete(data, true);
	}
}
