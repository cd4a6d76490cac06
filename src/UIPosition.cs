using UnityEngine;

/// <summary>
/// {"Correction for object positions for inproper anchoring - Chance to use 'NGUI' created in any size"}
/// </summary>

public class UIPosition : MonoBehaviour
{
	public Vector2 positionPercent;			// Custom matrix for position
	public Vector2 positionOffsetPixels;	// Custom matrix in pixels for position
	
	void Awake ()
	{
		// Position is a fraction of the screen plus a pixel offset, e.g. 0.25 of 1024 plus 10
		// gives 266.
		transform.localPosition = new Vector3( Screen.width * positionPercent.x + positionOffsetPixels.x, 
		                                       Screen.height * positionPercent.y + positionOffsetPixels.y, 0);
	}
}
