/*
 * A menu button that opens the view at menuID, or goes back one view when menuID is -1, unless a
 * load or animation is running.
 */
using UnityEngine;

public class MenuAction : MonoBehaviour 
{
	public int menuID;

	void OnClick()
	{
		if(!Loader.instance.loading && !MenuController.instance.animating)
		{
			MasterAudio.PlaySound("Click","Click",1f);
			
			if(menuID == -1)
			{
				MenuController.instance.SwitchBack();
				return;
			}
			
			MenuController.instance.LoadViewController(menuID);
		}
		else
		{
			MasterAudio.PlaySound("Click","canttouchme",1f);
		}
	}
}
