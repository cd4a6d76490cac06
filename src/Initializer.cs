/*
 * Instantiates mainGameObject under the name _AlwaysAlive when no Loader exists yet, then starts
 * the menu.
 */
using UnityEngine;

public class Initializer : MonoBehaviour 
{
	public GameObject mainGameObject;

	void Awake()
	{
		if(Loader.instance == null)
		{
			var temp = Instantiate(mainGameObject) as GameObject;
			temp.name = "_AlwaysAlive";
		}
	}

	void Start()
	{
		MenuController.instance.Init();
	}
}
