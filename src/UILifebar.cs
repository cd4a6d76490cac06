using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a 0..1 value as sprite width and a colour blend from startingColor (1) to endingColor (0).
/// </summary>
public class UILifebar : MonoBehaviour
{
	public UISprite uiSprite;
	public float animationDuration = 0.3f;
	public Color startingColor;
	public Color endingColor;
	
	// Animation
	bool animationIsRunning;
	float animationStartValue;
	float animationEndValue;
	float animationStartTime;
	float animationEndTime;
	Vector2 startingSize;
	float currentValue;
	
	void Awake ()
	{
		// Full width is cached once; later widths are fractions of it, e.g. 0.5 halves the x
		// scale.
		startingSize = uiSprite.transform.localScale;
	}
	
	void OnEnable ()
	{
		// Deactivating the object stopped a running animation; it goes on from here.
		if (animationIsRunning)
			StartCoroutine (_LifebarAnimation());
	}
	
	public void SetValue( float value, bool animated )
	{
		// This is a new value that has to be set
		if (animated) {
			// A new animated value retargets the running animation from the current value instead
			// of queuing another.
			animationStartTime = Time.time;
			animationEndTime = animationStartTime + animationDuration;
			animationStartValue = currentValue;
			animationEndValue = value;
			
			// If we dont have a coroutine already running => start it
			if (!animationIsRunning) {
				// Only one coroutine runs; further calls just move its start, end and timing
				// fields.
				StartCoroutine (_LifebarAnimation());
			}
		} else {
			currentValue = value;
			uiSprite.color = Color.Lerp(startingColor, endingColor, (1f - currentValue));
			uiSprite.transform.localScale = new Vector3(startingSize.x * currentValue, uiSprite.transform.localScale.y, uiSprite.transform.localScale.z);
		}
	}
	
	public float GetValue()
	{
		return currentValue;
	}
	
	public Vector3 GetSize()
	{
		return uiSprite.transform.localScale;
	}
	
	/// <summary>
	/// This coroutine ensure that we don`t start all over after done with the last animation
	/// Coroutines have 2.8kb of memory per each start - This will prevent that
	/// </summary>
	IEnumerator _LifebarAnimation()
	{
		animationIsRunning = true;
		
		while (Time.time < animationEndTime)
		{
			// Elapsed time over duration, clamped to 0..1; 0.15s into 0.3s gives 0.5.
			float easePosition = Mathf.Clamp01( (Time.time - animationStartTime) / animationDuration );
			
			SetValue( Mathf.Lerp(animationStartValue, animationEndValue, easePosition), false );
			
			yield return new WaitForEndOfFrame();
		}
		
		// Snaps to the exact target because the loop can exit before easePosition reaches 1.
		SetValue( animationEndValue, false );
		
		animationIsRunning = false;
	}
}
