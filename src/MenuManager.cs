/*
 * Tracks open menus as UIView components under the object tagged MenuCamera. InitMenuWithAnimation
 * instantiates a prefab, parents it to that camera with a reset local transform and records it;
 * DestroyMenuWithAnimation finds the first record with a matching menu id, destroys its object and
 * drops the record. Only the None and Fade animations are handled, and both act the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
	
	//============================ ORIGINAL ========================
	public static MenuManager instance;
	
	private Transform menuCamera;
	
	private List<UIView> activeMenus;
	/// <summary>
	/// Kept equal to activeMenus.Count; the search loop is bounded by it.
	/// </summary>
	private int menuCount;

	private void Awake()
	{
		instance = this;
		GameObject menuCameraObject = GameObject.FindWithTag("MenuCamera");
		if (menuCameraObject == null)
			Debug.Log("[MenuManager] Awake: MenuCamera tag not found");
		else
			menuCamera = menuCameraObject.transform;
		activeMenus = new List<UIView>();
	}
	
	public void DestroyMenuWithAnimation(kMenuID menuID, kMenuAnimation menuAnimation)
	{
		
		GameObject reference = null;
		int index = -1;
		
		// Takes the first open menu with this id, so with duplicates only the earliest opened is
		// removed.
		for (int i = 0; i < menuCount; i++) 
			{
				if (activeMenus[i].menu == menuID) 
				{
					reference = activeMenus[i].menuObject;
					index = i;
					break;
				}
			}
		// A menu id that is not open leaves the list as it is.
		if (index < 0)
			return;
		
		// With any other animation the object is left in place, but its record is still removed
		// below.
		switch(menuAnimation)
		{
		case kMenuAnimation.MenuAnimationNone :
		case kMenuAnimation.MenuAnimationFade :
			Destroy(reference);
			break;
		default:
			Debug.Log("[MenuManager] DestroyMenuWithAnimation: " + menuAnimation.ToString() + " wrong animation");
			break;
		}
		
		activeMenus.RemoveAt(index);
		menuCount--;
	}
	
	
	
	
	
	public void InitMenuWithAnimation(GameObject menu, kMenuAnimation menuAnimation)
	{
		GameObject newMenu = null;
		
		if(!menu)
		{
			Debug.Log("InitMenuWithAnimation in MenuManager has null as menu to instantiate!");
			return;
		}
		
		switch(menuAnimation)
		{
		case kMenuAnimation.MenuAnimationNone :
		case kMenuAnimation.MenuAnimationFade :
			newMenu = Instantiate(menu, Vector3.zero, Quaternion.identity) as GameObject;
			break;
		default:
			Debug.Log("[MenuManager] InitMenuWithAnimation: " + menuAnimation.ToString() + " wrong animation");
			break;
		}
		
		// Parenting to the menu camera puts the menu in its view; ResetLocalTransform then lays it
		// out relative to the camera.
		newMenu.transform.parent = menuCamera;
		
		newMenu.transform.ResetLocalTransform ();
		
		activeMenus.Add (newMenu.GetComponent<UIView>());
		// Synced after each add so the search loop sees the new menu.
		menuCount = activeMenus.Count;
	}
	
}
