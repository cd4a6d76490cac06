/*
 * Routes UI operation requests to the MenuEngine singleton, picking its menu, game-state or
 * game-engine handler by receiver kind; touches are passed on as a bare point.
 */
using UnityEngine;

public class Receiver : MonoBehaviour
{
	public static Receiver instance;						// Singleton
	
	void Awake()
	{
		instance = this;
	}
	
	public void PerformOperationWith(kReceiver receiver, int operation, UIElement.Multitype[] param, int fingerID)
	{
		// Runs before dispatch, so the finger is ignored by gestures even when the receiver is
		// unknown and only logged.
		GestureRecognizer.instance.AddTouchToIgnoreList(fingerID);
		
		switch (receiver)
		{
		case kReceiver.ReceiverMenuEngine:
			MenuEngine.instance.PerformMenuEngineOperationWith(operation, param);
			break;
		case kReceiver.ReceiverGameState:
			MenuEngine.instance.PerformGameStateOperationWith(operation, param);
			break;
		case kReceiver.ReceiverGameEngine:
			MenuEngine.instance.PerformGameEngineOperationWith(operation, param);
			break;
		default:
			Debug.Log("[Receiver] PerformOperationWith: " + receiver + " wrong receiver");
			break;
		}
	}
		
	public void TouchedAtPoint(Vector2 point, int fingerID)
	{
		MenuEngine.instance.TouchedAtPoint(point);
	}
}
