using UnityEngine;

/// <summary>
/// {"Group of UI elements like menu or game state (will be used in O.O.P.)"}
/// </summary>

public class UIView : MonoBehaviour
{
	/// <summary>
	/// The view is identified by this menu id.
	/// </summary>
	public kMenuID menu;				//Add intereference om init this componentm, very useful
	
	[HideInInspector]
	public GameObject menuObject;		//Cache

	void Awake()
	{
		menuObject = gameObject;
	}
}
