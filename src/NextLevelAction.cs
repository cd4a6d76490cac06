/*
 * Loads story mode for the next level, or the same one when retry is set, if that number is at
 * most DB.LEVEL_COUNT; otherwise it plays the refusal sound. Clicks during a load or animation are
 * ignored.
 */
using UnityEngine;

public class NextLevelAction : MonoBehaviour 
{
	public bool retry;
	
	void OnClick()
	{
		if(!Loader.instance.loading && !MenuController.instance.animating)
		{
			int next = GameController.instance.currentLevel;

			if(!retry)
				next++;

			if(next <= DB.LEVEL_COUNT)
			{
				MenuController.instance.TurnOffCurrentMenu();
				
				GameController.instance.currentLevel = next;
				Loader.instance.LoadLevelAsync("StoryMode");
				
				MasterAudio.PlaySound("Click", "Click", 1f);
			}
			else
			{
				MasterAudio.PlaySound("Click", "canttouchme", 1f);
			}
		}
	}
}
