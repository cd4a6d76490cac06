/*
 * Static event hub: GestureRecognizer and InputDetector call the On methods, which invoke the
 * matching events for subscribers. The other members forward enabling and cancelling to the
 * InputDetector and GestureRecognizer singletons.
 */
using System;
using UnityEngine;

public class InputController : MonoBehaviour
{
	// Actions to fire
	public static event Action<Vector2> touchBegan;
	public static event Action<Vector2> touchEnd;
	public static event Action<Vector2> touchMoved;
	
	public static event Action<Vector2> touchLong;
	public static event Action<Vector2> touchDouble;
	
	public static event Action<float, Vector2> pinch;
	public static event Action<float> rotate;
	
	
	public static void OnTouchBegan(Vector2 position)
	{
		if(touchBegan != null)
			touchBegan.Invoke(position);
	}
	
	public static void OnTouchEnd(Vector2 position)
	{
		if(touchEnd != null)
			touchEnd.Invoke(position);
	}
	
	public static void OnTouchMoved(Vector2 delta)
	{
		if(touchMoved != null)
			touchMoved.Invoke(delta);
	}
	
	public static void OnTouchLong(Vector2 position)
	{
		if(touchLong != null)
			touchLong.Invoke(position);
	}
	
	public static void OnTouchDouble(Vector2 position)
	{
		if(touchDouble != null)
			touchDouble.Invoke(position);
	}
	
	public static void OnPinch(float delta, Vector2 center)
	{
		// Needs a subscriber; both callers check IsPinchListening first.
		pinch.Invoke(delta, center);
	}
	
	public static bool IsPinchListening()
	{
		return (pinch != null)? true: false;
	}
	
	public static void OnRotate(float delta)
	{
		if(rotate != null)
			rotate.Invoke(delta);
	}
	
	//===========================================
	
	public static bool isInputEnabled
	{
	    get
	    {
	    	// Stored on InputDetector; while false its Update polls nothing, so no begin, move or
	    	// end reaches GestureRecognizer.
	    	return InputDetector.instance.IsInputEnabled();
	    }
	    set 
	    {
	    	InputDetector.instance.SetInputEnabled(value);
	    }
	}
	
	/// <summary>
	/// shouldFireTouchEnd chooses between raising touchEnd and dropping the touch silently.
	/// </summary>
	public static void TouchCancel(int fingerId, bool shouldFireTouchEnd)
	{
		GestureRecognizer.instance.TouchCancel(fingerId, shouldFireTouchEnd);
	}
	
	public static void TouchCancelAll(bool shouldFireTouchEnd)
	{
		GestureRecognizer.instance.TouchCancelAll(shouldFireTouchEnd);
	}
	
	public static void ToggleInput()
	{
		isInputEnabled = !isInputEnabled;
	}
	
	
}
