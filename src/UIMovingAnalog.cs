using UnityEngine;
using System.Collections;

/// <summary>
/// {"Complementary/Advance to UIStaticAnalog"}
/// </summary>

public class UIMovingAnalog : MonoBehaviour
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
	Vector2 positionCenter;					// Cached position in screen space. Used in Calculate() and AnalogAnimator()
	Vector2 analogCenter;					// Cached analog position in screen space
	Vector2 point;							// Cached point in screen space
	Vector2 direction;						// Holds direction
	float distance;							// Holds distance
	float radius;							// Holds background radius (background center is pivot)
	Vector3 startingPosition;				// Holds starting position (background center)
	Vector3 startingPointerSize;			// Just a cache...
	Vector3 startingBackgroundSize;			// Just a cache...
	Color startingPointerColor;				// Just a cache...
	Color startingBackgroundColor;			// Just a cache...
	bool isAnalogActive;					// Determine if a point is currently active	
	IEnumerator analogAnimator;				// The running scale/colour animation, stopped before the next starts

	/// <summary>
	/// One reused slot is refilled and sent every frame; receivers see the same object each time.
	/// </summary>
	UIElement.Multitype[] param = new UIElement.Multitype[1];		// Helper array instead of garbage produced by function

	/// <summary>
	/// {"Just a reset"}
	/// </summary>
	
	void Start()
	{
		startingPosition = transform.localPosition;
		startingPointerSize = pointer.transform.localScale;
		startingBackgroundSize = background.transform.localScale;
		startingPointerColor = pointer.color;
		startingBackgroundColor = background.color;
		
		// Radius is half the starting x scale, so full deflection is one background half-width
		// from the touch point.
		radius = startingBackgroundSize.x / 2;
		
		param[0] = new UIElement.Multitype();
	}
	
	void OnPress(bool isDown)
	{
        // When pressed on the analog
		if (isDown)
		{
			// Used as a flag to indicate when to stop updating
			isAnalogActive = true;

            analogCenter = UICamera.lastTouchPosition;
            // The touch position is shifted to centre-origin coordinates and offset by this
            // object's local position so the analog appears under the finger.
            positionCenter = new Vector2(analogCenter.x - startingPosition.x - Screen.width / 2f,
                                         analogCenter.y - startingPosition.y - Screen.height / 2f);

            background.transform.localPosition = new Vector3(positionCenter.x,
                                                             positionCenter.y, 0);

            pointer.transform.localPosition = new Vector3(positionCenter.x,
                                                          positionCenter.y, 0);
			
            if (analogAnimator != null)
                StopCoroutine(analogAnimator);
            StartCoroutine(analogAnimator = _AnalogAnimator(Vector3.Scale(startingPointerSize, animationScaleFactor), 
                                           Vector3.Scale(startingBackgroundSize, animationScaleFactor), 
                                           animateColorTo, animateColorTo));
            // Starting animation - both functions interpolates - moves pointer and resizing the elements
			StartCoroutine(_PointerAnimator());
            // Calculate and PointerAnimator both loop on isAnalogActive and end by themselves on
            // release.
            StartCoroutine(_Calculate());
		}
		else    // When relesed from the analog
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
		}
	}

    /// <summary>
    /// Calculates current state - position, distance, and direction
    /// </summary>
    IEnumerator _Calculate()
	{
		while (isAnalogActive)
		{
			point = UICamera.lastTouchPosition;
			// Direction is measured from the press point, not the original analog position.
			direction = (point - analogCenter).normalized;

			// Distance is a 0..1 fraction of the radius; 80px drag on a 100 radius gives 0.8.
			distance = Mathf.Clamp01(Vector2.Distance(analogCenter, point) / radius);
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
		
		// Animates from whatever scale and colour are current, so an interrupted animation
		// continues without a jump.
		while (Time.time <= endTime)
		{
			float easePosition = Mathf.Clamp01((Time.time - startTime) / animateDuration);
			
			pointer.transform.localScale = Vector3.Lerp(currentPointerSize, endPointerSize, easePosition);
			background.transform.localScale = Vector3.Lerp(currentBackgroundSize, endBackgroundSize, easePosition);
			pointer.color = Color.Lerp(currentPointerColor, endPointerColor, easePosition);
			background.color = Color.Lerp(currentBackgroundColor, endBackgroundColor, easePosition);
			
			yield return new WaitForEndOfFrame();
		}
		
		// Final values are set exactly because the last frame may stop short of easePosition 1.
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
            // Eases the pointer toward the touch, capped at the radius; speed times deltaTime sets
            // the fraction per frame.
            pointer.transform.localPosition = Vector3.Lerp(pointer.transform.localPosition,
                                                           positionCenter + direction * radius * distance,
                                                           pointerMoveSpeed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }

        float startTime = Time.time;
        float endTime = startTime + animateDuration;
        Vector3 startPosition = pointer.transform.localPosition;

        // A new press sets isAnalogActive and cancels the return-to-centre easing.
        while (Time.time <= endTime && !isAnalogActive)
        {
            float easePosition = Mathf.Clamp01((Time.time - startTime) / animateDuration);

            pointer.transform.localPosition = Vector3.Lerp(startPosition, positionCenter,
                                                           easePosition);

            yield return new WaitForEndOfFrame();
        }

        pointer.transform.localPosition = positionCenter;
    }
}
