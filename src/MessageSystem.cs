using UnityEngine;
using System.Collections;

/// <summary>
/// {"The idea for message system - Messages in time and so on..."}
/// </summary>

public class MessageSystem : MonoBehaviour
{
	public static MessageSystem instance;						// Singleton
	
	void Awake()
	{
		instance = this;
	}
	
	public void ShowLoadingScreen( kSceneID sceneID )
	{
		StartCoroutine( _ShowLoadingScreen(sceneID) );
	}
	
	public void Hide()
	{
	}
		
	IEnumerator _ShowLoadingScreen( kSceneID sceneID )
	{
		float levelProgress = 0;

		// Polls each frame until the level's stream progress reaches 1, then hides the loading
		// screen.
		while (levelProgress < 1)
		{
			levelProgress = Application.GetStreamProgressForLevel( (int)sceneID );
			yield return new WaitForEndOfFrame();
		}
		
		Hide();
	}
}
