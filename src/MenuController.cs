/*
 * Keeps a stack of opened menu views and animates between them. Opening a view collapses the
 * current one vertically over a quarter of animationDuration, deactivates it, then bounce-scales
 * the new one open. animating stays set for the whole transition and makes further open and back
 * requests return at once. Going back pops the stack and reopens the previous view without pushing
 * it again. It also toggles the in-game menu with its mode submenu and raises viewDidLoad and
 * viewDidUnload.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour 
{
	public UISprite blackSceen;

	public GameObject inGameMenu;
		public GameObject storyModeMenu;
		public GameObject endlessModeMenu;
		public GameObject record;

	[Serializable]
	public class View
	{
		public int index;
		public GameObject obj;
	}
	
	public View[] viewsArray;
	int viewsCount;
	public bool animating;
	
	/// <summary>
	/// Opened views, newest last; the last entry is the view currently shown.
	/// </summary>
	List<View> views;
	
    public static event Action<int> viewDidLoad;
    public static event Action<int> viewDidUnload;
    
    public static void OnViewDidLoad(int viewID)
	{
        if (MenuController.viewDidLoad != null)
			viewDidLoad(viewID);
	}
	
    public static void OnViewDidUnload(int viewID)
	{
        if (MenuController.viewDidUnload != null)
			viewDidUnload(viewID);
	}
	
	public float startDelay = 1f;
	public float animationDuration = 1f;
	
	public static MenuController instance;
	
	void Awake()
	{
		instance = this;
		viewsCount = viewsArray.Length;
		views = new List<View>();
	}

	public void Init()
	{
		StartCoroutine(_LoadFirstMenu());
	}

	public void FadeBlackTo(float to, float duration)
	{
		StartCoroutine(blackSceen.FadeTo(to, duration, Easing.Linear, null));
	}
	
	public void LoadViewController(int index)
	{
		LoadViewController(index, true);
	}
	
	public void LoadViewController(int index, bool saveAction)
	{
		if(animating)
			return;
		
		OnViewDidLoad(index);
		
		var view = GetView(index);
		
		if(view == null)
		{
			Debug.Log("[MenuViewController] view with index: " + index + " does not exist...");
			return;
		}
		
		view.obj.SetActive(true);
		
		var currentViewObject = GetCurrentViewObject();
		
		animating = true;
		// When the requested view is already on top, it is only scaled open again, with no
		// collapse.
		if(currentViewObject != null && currentViewObject != view.obj)
		{
			StartCoroutine(currentViewObject.transform.ScaleToThroughTime(new Vector3(1,0,1), animationDuration/4f, Easing.Linear, ()=>
			{
				currentViewObject.SetActive(false);
				
				StartCoroutine(view.obj.transform.ScaleToThroughTime(Vector3.one, animationDuration, Easing.Bounce.easeOut, ()=>
				{
					animating = false;
				}));
			}));
		}
		else
		{
			StartCoroutine(view.obj.transform.ScaleToThroughTime(Vector3.one, animationDuration, Easing.Bounce.easeOut, ()=>
				{
					animating = false;
				}));
		}
		
		// SwitchBack passes false, so the view it returns to, already on the stack, is not pushed
		// a second time.
		if(saveAction)
		{
			views.Add(view);
		}
		
	}
	
	
	public void TurnOffCurrentMenu()
	{
		var currentViewObject = GetCurrentViewObject();
		
		// With an empty stack there is nothing to collapse, so animating is set only when a view
		// collapses, and its callback clears it.
		if(currentViewObject != null)
		{
			animating = true;
			StartCoroutine(currentViewObject.transform.ScaleToThroughTime(new Vector3(1,0,1), animationDuration/4f, Easing.Linear, ()=>
			{
				currentViewObject.SetActive(false);
				
				// The last remaining entry is never popped; it stays on the stack even though its
				// object is now inactive.
				int viewsCount = views.Count;
				if(viewsCount > 1)
					views.RemoveAt(viewsCount-1);
				
				animating = false;
			}));
		}
	}
	
	public void SwitchBack()
	{
		if(animating)
			return;
			
		int viewsCount = views.Count;

		if(viewsCount > 1)
		{
			OnViewDidUnload(views[viewsCount-1].index);
			// With a stack of 0, 2, 5: the unload event fires for 5, view 2 reopens after 5
			// collapses, and 5 is removed. Removal comes after the load so GetCurrentViewObject
			// still returns view 5 for the collapse.
			LoadViewController(views[viewsCount-2].index, false);
			views.RemoveAt(viewsCount-1);
		}
	}
	
	public void TurnOnInGameMenu(string sceneID)
	{
		inGameMenu.SetActive(true);
		
		// Any other scene ID turns on only the in-game menu root.
		switch(sceneID)
		{
		case "StoryMode":
			storyModeMenu.SetActive(true);
			break;
		case "EndlessMode":
			endlessModeMenu.SetActive(true);
			break;
		}
	}
	
	public void TurnOffInGameMenu()
	{
		storyModeMenu.SetActive(false);
		endlessModeMenu.SetActive(false);
		
		inGameMenu.SetActive(false);
	}
	
	
	View GetView(int index)
	{
		
		return viewsArray[index];
	}
	
	GameObject GetCurrentViewObject()
	{
		int viewsCount = views.Count;
		if(viewsCount > 0)
			return views[viewsCount-1].obj;
		
		return null;
	}
	
	IEnumerator _LoadFirstMenu()
	{
		yield return new WaitForSeconds(startDelay);
		
		// The first view opens only in the menu scene, after startDelay.
		if(Application.loadedLevelName == "GameMenu")
			LoadViewController(0);
	}
}
