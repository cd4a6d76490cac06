/*
 * Turns per-finger begin, move and end calls into touch, long-touch and pinch events raised
 * through InputController's static methods. TouchBegan builds a TouchData, adds it to a static
 * list and starts two coroutines on it: one marks the touch as moved once it leaves a radius, the
 * other raises a long touch after a delay unless it moved or ended. TouchMoved adds each delta to
 * the current point and, when two recognizable touches exist and pinch has a listener, compares
 * their distance before and after that move. Ending or cancelling clears isTouchRecognizable and
 * removes the entry, which also ends the coroutines' work on it. A finger id on the ignore list
 * skips that finger's next touch entirely, because no TouchData exists for its later moves or end.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class GestureRecognizer : MonoBehaviour
{
	
	
	//============================ DECLARATION BEGIN ========================

	public class TouchData
	{
		public int id;
		public float touchBeganTime;
		/// <summary>
		/// Filled in only when the touch ends, as the seconds since touchBeganTime.
		/// </summary>
		public float touchHoldDuration;
		public Vector2 touchBeganPoint;
		public Vector2 touchCurrentPoint;
		/// <summary>
		/// Delta of the latest move, so touchCurrentPoint minus touchDelta gives the point before
		/// that move, which RecognizePinch uses.
		/// </summary>
		public Vector2 touchDelta;
		
		/// <summary>
		/// Cleared when the touch ends or is cancelled; TouchMoved, TouchEnded and both coroutines
		/// check it before acting.
		/// </summary>
		public bool isTouchRecognizable;
		public bool isTouchLong;
		public bool isTouchMoved;
		
		public TouchData(int id, Vector2 touchPoint)
		{
			this.id = id;
			this.touchBeganTime = Time.time;
			this.touchBeganPoint = touchPoint;
			this.touchCurrentPoint = touchPoint;
			this.isTouchRecognizable = true;
			this.isTouchLong = false;
			this.isTouchMoved = false;
		}
		
		/// <summary>
		/// Re-bases the touch on its current point and time, so later hold time and move distance
		/// are measured from this call.
		/// </summary>
		public void Reset()
		{
			this.touchBeganTime = Time.time;
			this.touchBeganPoint = this.touchCurrentPoint;
			touchDelta = Vector2.zero;
		}
	}

	//============================ DECLARATION END ==========================

		private List<int> touchIgnoreList;

		/// <summary>
		/// Static, so every instance shares it; each Awake replaces it with an empty list.
		/// </summary>
		private static List<TouchData> touchDataList;
	public float longTouchDuration = 1;
	/// <summary>
	/// Compared against the straight-line distance from the begin point, in the same units as the
	/// incoming positions.
	/// </summary>
	public float distanceToStartMoving = 1;
	
	/// <summary>
	/// Change in finger distance per move that must be exceeded before a pinch is raised.
	/// </summary>
	float minPinchDistance = 1;
	float minTurnAngle = 1;
	
	
	// Instantiates gesture recognizer and creates buffer for touch data.
	void Awake()
	{
		instance = this;
		touchDataList = new List<TouchData>();
		touchIgnoreList = new List<int>();
	}
	
	
	// Receives TOUCH_BEGAN state from InputDetector and initializes TouchData for this fingerId.
	// When touch does not moved past "distanceToStartMoving" from "longTouchDuration", it becomes long touch;
	// this is what RecognizingLongTouch do.
	public void TouchBegan(int fingerId, Vector2 touchPoint)
	{
		// The first matching entry is removed and the begin is dropped; a finger added twice is
		// skipped for two touches.
		for(int count = touchIgnoreList.Count, i = 0; i < count; i++)
		{
			if(touchIgnoreList[i] == fingerId)
			{
				touchIgnoreList.RemoveAt(i);
				return;
			}
		}
		
		TouchData touchData = new TouchData(fingerId, touchPoint);
		
		// Both coroutines hold the same TouchData reference that goes into the list, so later
		// updates and the ended flag are visible to them.
		StartCoroutine( _RecognizingLongTouch(touchData) );
		StartCoroutine( _RecognizingMoveStart(touchData) );
		
		touchDataList.Add (touchData);
		
		InputController.OnTouchBegan(touchPoint);
	}
	
	
	// Receives TOUCH_MOVED state from InputDetector and update existing TouchData.
	// Recognizes pinch if more than one touch is recognizable.
	public void TouchMoved(int fingerId, Vector2 delta)
	{
		// FirstOrDefault gives null for an unknown or ignored finger, and the null check drops the
		// move.
		TouchData touchData = touchDataList.Where(item => item.id == fingerId).FirstOrDefault();
		
		if( touchData == null || touchData.isTouchRecognizable == false )
			return;
		
		touchData.touchCurrentPoint += delta;
		touchData.touchDelta = delta;
		
		InputController.OnTouchMoved(delta);
		
		// Take(2) keeps only the first two recognizable touches in begin order, so a third finger
		// never takes part in a pinch.
		List<TouchData> recognizableTouches = touchDataList.Where(item => item.isTouchRecognizable == true).Take(2).ToList();
		
		// OnPinch invokes its event without checking for subscribers, so this check stops a pinch
		// being raised with no listener.
		if( recognizableTouches.Count > 1 && InputController.IsPinchListening() )
			RecognizePinch (recognizableTouches);
	}
	
	
	// Receives TOUCH_END state from InputDetector and clean-ups TouchData from buffer.
	public void TouchEnded(int fingerId)
	{
		TouchData touchData = touchDataList.Where(item => item.id == fingerId).FirstOrDefault();
		TouchEnded(touchData);
	}
	
	
	public void AddTouchToIgnoreList(int fingerID)
	{
		touchIgnoreList.Add(fingerID);
	}
	
	
	// Touch action should not fire doubly.
	public void TouchCancel(int fingerId, bool shouldFireTouchEnd)
	{
		// With shouldFireTouchEnd the touch goes through TouchEnded and raises touchEnd; otherwise
		// it is dropped with no event.
		if( shouldFireTouchEnd)
		{
			TouchEnded(fingerId);
			return;
		}
		
		TouchData touchData =  touchDataList.Where(item => item.id == fingerId).FirstOrDefault();
		
		// Clearing the flag before removal stops the long-touch and move coroutines from acting on
		// it.
		if(touchData != null)
			touchData.isTouchRecognizable = false;
		touchDataList.Remove(touchData);
	}
	
	
	public void TouchCancelAll(bool shouldFireTouchEnd)
	{
		// Iterates a copy because TouchEnded and Remove change touchDataList during the loop.
		List<TouchData> touches = new List<TouchData>(touchDataList);
		
		for(int count = touches.Count, i = 0; i < count; i++)
		{
			
			// Touch action should not fire doubly.
			if( shouldFireTouchEnd)
			{
				TouchEnded(touches[i]);
				continue;
			}
			
			if(touches[i] != null)
				touches[i].isTouchRecognizable = false;
			touchDataList.Remove(touches[i]);
		}
		
	}
	
	
	// TouchEnded refresh state when touch ends.
	void TouchEnded(TouchData touchData)
	{
		// An already ended or cancelled touch returns here, so touchEnd fires at most once per
		// touch.
		if(touchData == null || touchData.isTouchRecognizable == false)
			return;
		
		touchData.touchHoldDuration = Time.time - touchData.touchBeganTime;
		
		Vector2 touch = touchData.touchCurrentPoint;
		
		// In the editor or web player the current mouse position is used; on devices the live
		// touch with the same finger id wins, falling back to the accumulated current point.
		if(Application.isEditor || Application.isWebPlayer)
			touch = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		else
			for(int i = 0; i < Input.touchCount; i++)
				if(Input.GetTouch(i).fingerId == touchData.id)
				{
					touch = Input.GetTouch(i).position;
					break;
				}
		
		
		InputController.OnTouchEnd(touch);
		
		// Clearing the flag lets the move-start loop exit and stops the long touch from firing
		// later.
		touchData.isTouchRecognizable = false;
		touchDataList.Remove (touchData);
	}
	
	
	// Receives two touches and fires a pinch when their distance changes more than minPinchDistance.
	void RecognizePinch(List<TouchData> touches)
	{		
		// Example: touches at (0,0) and (100,0), the second just moved by (10,0); previous
		// distance 90, current 100, dif 10 exceeds 1, so OnPinch(10, (50,0)) fires. A positive dif
		// means the fingers spread apart.
		float touchDistance = Vector2.Distance(touches[0].touchCurrentPoint, touches[1].touchCurrentPoint);
		float prevDistance =
			Vector2.Distance (touches[0].touchCurrentPoint - touches[0].touchDelta, touches[1].touchCurrentPoint - touches[1].touchDelta);
		
		float dif = touchDistance - prevDistance;
		
		if( Mathf.Abs( dif ) > minPinchDistance)
			InputController.OnPinch( dif, Vector2.Lerp(touches[0].touchCurrentPoint, touches[1].touchCurrentPoint, 0.5f) );
	}
	
	//===========================================
	
	void RecognizeRotation(List<TouchData> touches)
	{		
		float currentSlope = Utils.Angle(touches[0].touchCurrentPoint, touches[1].touchCurrentPoint);
		float prevSlope =
			Utils.Angle(touches[0].touchCurrentPoint - touches[0].touchDelta, touches[1].touchCurrentPoint - touches[1].touchDelta);
		
		float dif = Mathf.DeltaAngle(prevSlope, currentSlope);
		
		if( Mathf.Abs( dif ) > minTurnAngle)
		{
		}
	}
	
	//===========================================
	
	IEnumerator _RecognizingLongTouch(TouchData touchData)
	{
		// After the delay the long touch fires only if the touch is still live and never moved,
		// reporting where it began.
		yield return new WaitForSeconds(longTouchDuration);
		
		if(touchData.isTouchRecognizable && !touchData.isTouchMoved)
		{
			touchData.isTouchLong = true;
			InputController.OnTouchLong(touchData.touchBeganPoint);
		}
	}
	
	IEnumerator _RecognizingMoveStart(TouchData touchData)
	{
		// Polls every 0.1 seconds until the touch moves past the radius or ends. The first check
		// runs as soon as the coroutine starts.
		while( touchData.isTouchRecognizable )
		{
			if( Vector2.Distance(touchData.touchBeganPoint, touchData.touchCurrentPoint) > distanceToStartMoving)
			{
				touchData.isTouchMoved = true;
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	
	/// <summary>
	/// Set in Awake; InputDetector and InputController reach the recognizer through it.
	/// </summary>
	public static GestureRecognizer instance;
	
	
}
