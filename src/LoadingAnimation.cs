/*
 * Shows the loading indicator during a Loader load. When a load begins it scales the indicator
 * open and cycles the label through Loading with zero to three dots every refreshRate seconds.
 * When the load finishes it collapses the indicator vertically and then deactivates it. The
 * handlers are attached only while the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class LoadingAnimation : MonoBehaviour 
{
	public UILabel label;
	public float refreshRate;
	
	public GameObject loaderObject;
	
	void OnEnable()
	{
		Loader.loadingBegan += HandleOnLoadingBegan;
		Loader.loadingFinish += HandleOnLoadingFinish; 
	}
	
	void OnDisable()
	{
		Loader.loadingBegan -= HandleOnLoadingBegan;
		Loader.loadingFinish -= HandleOnLoadingFinish;  
	}
	
	void HandleOnLoadingFinish (string sceneID)
	{
		Deactivate();
	}

	void HandleOnLoadingBegan (string sceneID)
	{
		loaderObject.SetActive(true);
		StartCoroutine(loaderObject.transform.ScaleToThroughTime(new Vector3(1,1,1), MenuController.instance.animationDuration/4f, Easing.Linear, null));
		Activate();
	}

	void Activate()
	{
		StartCoroutine(_Update());
	}
	
	void Deactivate()
	{
		StartCoroutine(loaderObject.transform.ScaleToThroughTime(new Vector3(1,0,1), MenuController.instance.animationDuration/4f, Easing.Linear, ()=>
		{
			loaderObject.SetActive(false);
		}));
	}

	IEnumerator _Update()
	{
		int currentDot = 0;
		int maxDots = 3;
		
		// The loop ends by itself once Loader clears loading.
		while(Loader.instance.loading)
		{
			currentDot++;
			
			// The dot count runs 1, 2, 3, 0, 1, so the first text shown has one dot.
			if(currentDot > maxDots)
				currentDot = 0;
			
			string dots = "Loading";
			for(int i = 0; i < currentDot; i++)
				dots += ".";
			
			label.text = dots;
			
			yield return new WaitForSeconds(refreshRate);
		}
	}
}
