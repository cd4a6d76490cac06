// Stands in for NGUI's UICamera, the kit's touch dispatcher: a plain stand-in written for this
// project, not NGUI's code. There is no screen to hit-test, so the host names the touched object
// and calls Press, Drag, Release and DoubleClick; the touch state is kept where the game reads it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition;

	static void Send(GameObject target, string message, object arg)
	{
		if (target != null)
			target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A finger goes down on the target: OnPress(true).</summary>
	public static void Press(GameObject target, Vector2 screenPosition, int touchId)
	{
		currentTouchID = touchId;
		currentTouch = new MouseOrTouch { pos = screenPosition };
		lastTouchPosition = screenPosition;
		Send(target, "OnPress", true);
	}

	/// <summary>The finger moves by delta: OnDrag(delta).</summary>
	public static void Drag(GameObject target, Vector2 delta)
	{
		if (currentTouch == null)
			currentTouch = new MouseOrTouch { pos = lastTouchPosition };
		currentTouch.pos += delta;
		lastTouchPosition += delta;
		Send(target, "OnDrag", delta);
	}

	/// <summary>The finger lifts: OnPress(false), then OnClick if it was a click; the touch ends.</summary>
	public static void Release(GameObject target, bool click)
	{
		Send(target, "OnPress", false);
		if (click)
			Send(target, "OnClick", null);
		currentTouch = null;
		currentTouchID = -1;
	}

	public static void DoubleClick(GameObject target)
	{
		Send(target, "OnDoubleClick", null);
	}
}
