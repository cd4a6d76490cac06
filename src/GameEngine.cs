/*
 * Acts as the front entry point and forwards each call to another singleton: settings go to
 * GameState, touches to GameInput, and input, pause, end, settings refresh and scene loads to
 * GameCore. Each target is reached through its static instance, so that component must have run
 * Awake first.
 */
using UnityEngine;

public class GameEngine : MonoBehaviour {

	public static GameEngine instance;

	void Awake()
	{
		instance		= this;
	}

	public void GetSetting(kSettings setting, out int value, int defaultValue)
	{
		GameState.instance.GetSetting(setting, out value, defaultValue);
	}

	public void GetSetting(kSettings setting, out float value, float defaultValue)
	{
		GameState.instance.GetSetting(setting, out value, defaultValue);
	}

	public void GetSetting(kSettings setting, out string value, string defaultValue)
	{
		GameState.instance.GetSetting(setting, out value, defaultValue);
	}

	public void TouchedAtPoint(Vector2 point)
	{
		GameInput.instance.TouchedAtPoint(point);
	}

	/// <summary>
	/// Analog and button input continue from GameCore to GameManager, which drives the player.
	/// </summary>
	public void AnalogInput(Vector3 input, int analogID)
	{
		GameCore.instance.AnalogInput(input, analogID);
	}

	public void ButtonPress(int buttonAction)
	{
		GameCore.instance.ButtonPress(buttonAction);
	}

	public void PauseGame()
	{
		GameCore.instance.PauseGame();
	}

	public void ResumeGame()
	{
		GameCore.instance.ResumeGame();
	}
	
	public void EndGame(kGameEndReason gameEndReason)
	{
		GameCore.instance.EndGame(gameEndReason);
	}

	public void UpdateSettings()
	{
		GameCore.instance.UpdateSettings();
	}

	public void InitScene(kSceneID sceneID)
	{
		GameCore.instance.InitScene(sceneID);
	}

	void Initialize()
	{
	}
}
