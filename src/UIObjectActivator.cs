using UnityEngine;

/// <summary>
/// {"Used when you need a bind a button together with other object of any kind but no specific parameters telling to switch it. E.g FPS Display"}
/// </summary>

public class UIObjectActivator : MonoBehaviour
{
	public GameObject obj;
	
	void OnClick ()
	{
		// Each click flips the object's own active flag.
		obj.SetActive(!obj.activeSelf);
	}
}
