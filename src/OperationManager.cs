/*
 * Turns menu and scene IDs into GameState calls; a scene is initialised before its loading screen
 * is shown.
 */
using UnityEngine;

public class OperationManager : MonoBehaviour {
	
	public static OperationManager instance;
	
	void Awake() 
	{
		instance = this;
	}
	
	public void ShowMenuWithAnimation(kMenuID menuID, kMenuAnimation menuAnimation)
	{
		GameObject menu = DataCenter.instance.GetMenuWithID(menuID);
		GameState.instance.InitMenuWithAnimation(menu, menuAnimation);
	}
	
	public void InitSceneWithID(kSceneID sceneID)
	{
		GameState.instance.InitScene(sceneID);
		GameState.instance.ShowLoadingScreen(sceneID);
	}
}
