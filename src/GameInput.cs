/*
 * Caches the main camera and a single-layer mask in Awake for use by touch handling.
 */
using UnityEngine;

public class GameInput : MonoBehaviour
{
	public static GameInput instance;

	[System.Serializable]
	public enum kObjectSelectionType
	{
		kObjectSelection3D = 0,
		kObjectSelection2D = 1,
	}
	
	private Camera mainCamera;
	private int layerMask;
	public kObjectSelectionType objectSelectionType;

	void Awake()
	{
		instance 		= this;
		mainCamera		= Camera.main;
		// Shifting 1 by the layer index gives a mask that matches only that layer.
		layerMask		= 1 << LayerMask.NameToLayer("GlobalNGUI2D");
	}
	
	public void TouchedAtPoint(Vector2 point)
	{
	
	}
}
