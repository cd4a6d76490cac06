/*
 * A scene-loading button: pressing adds the touch to the gesture ignore list, and a click hides
 * the current menu and loads the scene unless a load or menu animation is already running.
 */
using UnityEngine;

public class LoaderAction : MonoBehaviour 
{
	public string scene;

	void OnPress(bool isDown)
	{
		if(isDown)
		{
			// Negative touch IDs are clamped to 0.
			GestureRecognizer.instance.AddTouchToIgnoreList(Mathf.Max(0, UICamera.currentTouchID));
		}
	}
	
	void OnClick()
	{
		if(!Loader.instance.loading && !MenuController.instance.animating)
		{
			MenuController.instance.TurnOffCurrentMenu();
			
			Loader.instance.LoadLevelAsync(scene);
			
			MasterAudio.PlaySound("Click","Click",1f);
		}
		else
		{
			MasterAudio.PlaySound("Click","canttouchme",1f);
		}
	}
}
