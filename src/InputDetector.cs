/*
 * Polls input each frame and feeds GestureRecognizer. In the editor or web player the left mouse
 * button acts as finger 0 and the scroll wheel as a pinch; elsewhere each device touch is
 * forwarded by phase, with cancelled touches reported as ended.
 */
using UnityEngine;

public class InputDetector: MonoBehaviour
{
	Touch touch;
	int touchCount;
	/// <summary>
	/// True between button down and button up; move deltas are sent only while it is set.
	/// </summary>
	bool isMouseDown;
	
	Vector3 currentMousePosition;
	
	private bool inputEnabled = true;
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if(inputEnabled == false)
			return;
		

		if (Application.isEditor || Application.isWebPlayer)
			DetectMouse ();
		else
			DetectTouch();
	}
	
	//========================================== INPUT ENABLE
	
	public bool IsInputEnabled()
	{
		return inputEnabled;
	}
	
	public void SetInputEnabled(bool enabled)
	{
		inputEnabled = enabled;
	}
	
	//========================================== INPUT TYPE
	
	void DetectMouse()
	{
		// Begin and end are exclusive per frame; the move check below still runs in the frame of a
		// press.
		if(Input.GetMouseButtonDown (0))
		{
			currentMousePosition = Input.mousePosition;
			GestureRecognizer.instance.TouchBegan(0, currentMousePosition);
			isMouseDown = true;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			GestureRecognizer.instance.TouchEnded(0);
			isMouseDown = false;
		}
		
		if(isMouseDown)
		{
			// In the press frame currentMousePosition was just set, so the delta is zero and no
			// move is sent.
			Vector3 prevMousePosition = currentMousePosition;
			currentMousePosition = Input.mousePosition;
			Vector3 delta = currentMousePosition - prevMousePosition;
			
			if(delta.magnitude > 0)
				GestureRecognizer.instance.TouchMoved(0, delta);
		}
		
		
		if(InputController.IsPinchListening())
		{
			// The raw scroll amount becomes the pinch delta and the mouse position its center,
			// without the minPinchDistance threshold.
			float scrollDelta = Input.GetAxis("Mouse ScrollWheel");
			
			
			if(scrollDelta != 0)
				InputController.OnPinch(scrollDelta, Input.mousePosition);
		}
	}
	
	void DetectTouch()
	{
		touchCount = Input.touchCount;
		
		for(int i = 0; i < touchCount; i++)
		{
			touch = Input.GetTouch(i);
			// Stationary touches are not forwarded.
			if(touch.phase == TouchPhase.Began)
				GestureRecognizer.instance.TouchBegan(touch.fingerId, touch.position);
			else if(touch.phase == TouchPhase.Moved)
				GestureRecognizer.instance.TouchMoved(touch.fingerId, touch.deltaPosition);
			else if(
						touch.phase == TouchPhase.Ended ||
						touch.phase == TouchPhase.Canceled
					)
				GestureRecognizer.instance.TouchEnded(touch.fingerId);	
		}
	}
	
	public static InputDetector instance;
}
