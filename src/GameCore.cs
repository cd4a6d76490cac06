/*
 * Sits between GameEngine and GameManager. Setting reads go down to GameEngine and input goes on
 * to GameManager, while this class pauses time and loads scenes itself.
 */
using UnityEngine;

public class GameCore : MonoBehaviour {

	public static GameCore instance;
	
	void Awake()
	{
		instance		= this;
	}
	
	/// <summary>
	/// Lookups pass through GameEngine to GameState, which fills value or uses the given default.
	/// </summary>
	public void GetSetting(kSettings setting, out int value, int defaultValue)
	{
		GameEngine.instance.GetSetting(setting, out value, defaultValue);
	}

	public void GetSetting(kSettings setting, out float value, float defaultValue)
	{
		GameEngine.instance.GetSetting(setting, out value, defaultValue);
	}

	public void GetSetting(kSettings setting, out string value, string defaultValue)
	{
		GameEngine.instance.GetSetting(setting, out value, defaultValue);
	}
	
	public void PauseGame()
	{
		// A time scale of zero stops time-scaled updates such as physics and scaled waits; 1
		// restores normal speed.
		Time.timeScale 			= 0f;
	}
	
	public void ResumeGame()
	{
		Time.timeScale 			= 1f;
	}
	
	public void EndGame(kGameEndReason gameEndReason)
	{
		switch (gameEndReason)
		{
			case kGameEndReason.GameEndReasonWon:
				break;
			case kGameEndReason.GameEndReasonLost:
				break;
			case kGameEndReason.GameEndReasonQuit:
				break;
			case kGameEndReason.GameEndReasonDraw:
				break;
			case kGameEndReason.GameEndReasonUndefined:
				break;
		}
	}
	
	public void UpdateSettings()
	{
	}
	
	public void AnalogInput(Vector3 input, int analogID)
	{
		GameManager.instance.AnalogInput(input, analogID);
	}
	
	public void ButtonPress(int buttonAction)
	{
		GameManager.instance.ButtonPress(buttonAction);
	}

	public void InitScene(kSceneID sceneID)
	{
		// The scene enum's integer value is used as the build index, and the scene is loaded
		// additively and asynchronously.
		Application.LoadLevelAdditiveAsync((int)sceneID);
	}

	public void ObjectSelected(Transform selectedTransform)
	{
		return;
	}
}
