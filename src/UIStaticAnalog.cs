using UnityEngine;
using System.Collections;

public class UIStaticAnalog : MonoBehaviour
{
	// STARTING SETTINGS
	public kAnalogID analogID;						// Id that is passed to Receiver. Used to switch in different analog (`movement`, `look`, and so on)
	public UISprite background;						// Indicates that background of the analog
	public UISprite pointer;						// Indicates that pointer indicating moving direction/distance and so on. Could be any UISprite object
	public float pointerMoveSpeed = 5;				// Determines against how fast to follow current position
	
	// TIME SETTINGS
	public Color				animateColorTo = Color.white;		// Color both elements animate to while pressed
	public Vector3				animationScaleFactor = Vector3.one; // Multiplier to original size
	public float				animateDuration = 0.2f;				// How long does the animation takes (in seconds)
	
	// VARIABLES
	Vector2 analogCenter;					// Cached analog position in screen space
	Vector2 point;							// Cached point in screen space
	Vector2 direction;						// Holds direction
	float radius;							// Holds background radius (background center is pivot)
	float distance;							// Holds distance
	Vector3 startingPosition;				// Holds starting position (background center)
	Vector3 startingPointerSize;			// Just a cache...
	Vector3 startingBackgroundSize;			// Just a cache...
	Color startingPointerColor;				// Just a cache...
	Color startingBackgroundColor;			// Just a cache...
	UICamera.MouseOrTouch mot;				// Holds touch/mouse position
	IEnumerator analogAnimator;				// The running scale/colour animation, stopped before the next starts

	bool isAnalogActive;					// Determine if a point is currently active	
	UIElement.Multitype[] param = new UIElement.Multitype[1];		// Helper array instead of garbage produced by function
	
	/// <summary>
	/// {"Just a reset"}
	/// </summary>

	void Start()
	{
		// Local position is scaled to the real screen height against a 768-pixel reference layout.
		startingPosition = transform.localPosition * ( (float)Screen.height / 768);
		startingPointerSize = pointer.transform.localScale;
		startingBackgroundSize = background.transform.localScale;
		startingPointerColor = pointer.color;
		startingBackgroundColor = background.color;
		
		radius = startingBackgroundSize.x / 2;
		
		param[0] = new UIElement.Multitype();
	}
	
	void OnPress(bool isDown)
	{		
        // When pressed on the UIStaticAnalog
		if (isDown)
		{
			// Used as a flag to indicate when to stop updating
			isAnalogActive = true;
			// The pressing touch is kept so only that finger steers the analog.
			mot = UICamera.currentTouch;
			
            StartCoroutine(_Calculate());
	
			if (analogAnimator != null)
				StopCoroutine(analogAnimator);
			
            // Starting animation - both functions interpolates - moves pointer and resizing the elements
			StartCoroutine( analogAnimator = _AnalogAnimator(Vector3.Scale(startingPointerSize, animationScaleFactor), 
											Vector3.Scale(startingBackgroundSize, animationScaleFactor), 
											animateColorTo, animateColorTo) );
			
			StartCoroutine( _PointerAnimator() );
		}
		else    // When relesed from UIStaticAnalog
		{
			// This indicates when coroutine should stop
			isAnalogActive = false;
			if (analogAnimator != null)
				StopCoroutine(analogAnimator);
			// Starting animation - both functions interpolates - moves pointer and resizing the elements
			StartCoroutine( analogAnimator = _AnalogAnimator(startingPointerSize, 
											startingBackgroundSize, 
											startingPointerColor, 
											startingBackgroundColor) );

			// Initial position
			param[0].Set(Vector3.zero);
			// Determine id of analog
			param[0].Set((int)analogID);
			// Send direction and distance for later process and stop further touch process on this touch
			Receiver.instance.PerformOperationWith(kReceiver.ReceiverGameEngine, (int)kGameEngineOperation.AnalogInput, param, UICamera.currentTouchID);
			
			// Cleared after the final send; Calculate stops on the flag before reading it again.
			mot = null;
		}
	}

    /// <summary>
    /// Calculates current state - position, distance, and direction
    /// </summary>
    IEnumerator _Calculate()
	{
		while (isAnalogActive)
		{
			// Touch converted to centre-origin pixels to match the scaled starting position.
			point = new Vector2(mot.pos.x - Screen.width / 2f, 
                                mot.pos.y - Screen.height / 2f);
			direction = (point - new Vector2(startingPosition.x, startingPosition.y)).normalized;
			
			// Distance is divided by the height scale so the radius is in reference-layout units;
			// result stays within 0..1.
			distance = Mathf.Clamp01(Vector2.Distance(startingPosition, point) / radius / ((float)Screen.height / 768));
			param[0].Set(new Vector3(direction.x, direction.y, distance));
			param[0].Set((int)analogID);
			
			// Send direction and distance for later process and stop further touch process on this touch
            Receiver.instance.PerformOperationWith(kReceiver.ReceiverGameEngine, (int)kGameEngineOperation.AnalogInput, param, UICamera.currentTouchID);
			
			yield return new WaitForEndOfFrame();
		}
	}
			
	IEnumerator _AnalogAnimator( Vector3 endPointerSize, Vector3 endBackgroundSize, Color endPointerColor, Color endBackgroundColor )
	{
		float startTime = Time.time;
		float endTime = startTime + animateDuration;
		Vector3 currentPointerSize = pointer.transform.localScale;
		Vector3 currentBackgroundSize = background.transform.localScale;
		Color currentPointerColor = pointer.color;
		Color currentBackgroundColor = background.color;
		
		while (Time.time <= endTime)
		{
			float easePosition = Mathf.Clamp01((Time.time - startTime) / animateDuration);
			
			pointer.transform.localScale = Vector3.Lerp(currentPointerSize, endPointerSize, easePosition);
			background.transform.localScale = Vector3.Lerp(currentBackgroundSize, endBackgroundSize, easePosition);
			pointer.color = Color.Lerp(currentPointerColor, endPointerColor, easePosition);
			background.color = Color.Lerp(currentBackgroundColor, endBackgroundColor, easePosition);
			
			yield return new WaitForEndOfFrame();
		}
		
		pointer.transform.localScale = endPointerSize;
		background.transform.localScale = endBackgroundSize;
		pointer.color = endPointerColor;
		background.color = endBackgroundColor;
	}

    /// <summary>
    /// This method makes it so the pointer moves slowly towards current point position
    /// </summary>
    IEnumerator _PointerAnimator()
    {
        while (isAnalogActive)
        {
            // Target is relative to the analog centre, so the pointer rests at zero when released.
            pointer.transform.localPosition = Vector3.Lerp(pointer.transform.localPosition,
                                                           direction * radius * distance,
                                                           pointerMoveSpeed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }

        float startTime = Time.time;
        float endTime = startTime + animateDuration;
        Vector3 startPosition = pointer.transform.localPosition;

        while (Time.time <= endTime && !isAnalogActive)
        {
            float easePosition = Mathf.Clamp01((Time.time - startTime) / animateDuration);

            pointer.transform.localPosition = Vector3.Lerp(startPosition, Vector2.zero,
                                                           easePosition);

            yield return new WaitForEndOfFrame();
        }

        pointer.transform.localPosition = Vector2.zero;
    }
}
