/*
 * Loads scenes asynchronously one at a time, raising loadingBegan and loadingFinish around each
 * load. The loading flag turns away new requests and is read by buttons and the loading animation.
 * For the two game modes it turns on the in-game menu before the loadDelay pause, and once the
 * scene is loaded it resets the game and fades that menu in.
 */
using UnityEngine;
using System.Collections;
using System;

public class Loader : MonoBehaviour 
{
	public bool loading;

	public float loadDelay = 0.5f;
	
	public static Loader instance;
	
	
    public static event Action<string> loadingFinish;
    public static event Action<string> loadingBegan;
    
    public static void OnLoadingFinish(string sceneID)
	{
        if (Loader.loadingFinish != null)
			loadingFinish(sceneID);
	}
	
    public static void OnLoadingBegan(string sceneID)
	{
        if (Loader.loadingBegan != null)
			loadingBegan(sceneID);
	}
	
	void Awake()
	{
		// A second Loader destroys its own object and leaves the persistent instance in place.
		if (instance != null)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            instance = this;
            // Keeping this component across scene loads also keeps its GameObject.
            GameObject.DontDestroyOnLoad(this);
        }
	}
	
	public void LoadLevelAsync(string scene)
	{
		if(!loading)
			StartCoroutine(_LoadLevelAsync(scene));
	}


	
	IEnumerator _LoadLevelAsync(string scene)
	{
		loading = true;

		OnLoadingBegan(scene);
		
		if(scene == "EndlessMode" || scene == "StoryMode")
		{
			MenuController.instance.TurnOnInGameMenu(scene);
		}
		
		yield return new WaitForSeconds(loadDelay);
		
		var asyncOperation = Application.LoadLevelAsync(scene);
		
		while (!asyncOperation.isDone)
		{
			yield return null;
		}
		
		GameController.instance.Reset();
		
		StartCoroutine(MenuController.instance.inGameMenu.GetComponent<UIPanel>().FadeIn(2f,Easing.Linear, null));

		OnLoadingFinish(scene);

		loading = false;
	}
}
