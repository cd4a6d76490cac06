using UnityEngine;
using System.Collections;

public class UIOffscreenIndicator : MonoBehaviour
{
	// STARTING SETTINGS
	[HideInInspector]
	public bool activated;										// Whether or not offscreen will update
	
	// VARIABLES
	UISprite sprite;											// UISprite component of this indicator
	Camera worldCamera;
	
	Transform target;											// Object that we are indicating
	Transform t;												// Reference to transform component
		
	void Awake()
	{
		t = transform;
		sprite = GetComponent<UISprite>();
	}
	
	public void Init ( Transform owner, Vector2 size, string textureName )
	{
		target = owner;
		t.localScale = new Vector3(size.x, size.y, 1);
		sprite.spriteName = textureName;
		
		// Get world camera
		worldCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
	}
	
	public void Activate()
	{
		activated = true;
		sprite.enabled = false;
		
		// Visibility is re-checked by the coroutine; the sprite stays hidden until the target
		// leaves the screen.
		StartCoroutine( _WaitForTargetOffscreen() );
	}
	
	public void Deactivate()
	{
		activated = false;
		sprite.enabled = false;
	}

	/// <summary>
	/// Draws offscreen indicator at correct position
	/// </summary>
	IEnumerator _DrawOffscreenIndicator()
	{
		while (activated)
		{			
			Vector3 pos = worldCamera.WorldToScreenPoint(target.position);
			
			// If the mob is inside valid screen
			if (pos.z > 0 && pos.x > 0 && pos.x < Screen.width && pos.y > 0 && pos.y < Screen.height)
			{
				// Hide indicator
				sprite.enabled = false;
				// Wait until target is offscreen once again
				StartCoroutine(_WaitForTargetOffscreen());
				break;
			}
			
			float changer = 1;
			
			// If the target is behind camera - Allways shift 180 degree
			if (pos.z < 0) {
				// Projection of points behind the camera is mirrored, so the direction is flipped.
				changer = -1;
			}
			
			Vector3 screenCenter = new Vector3(Screen.width, Screen.height) / 2;
			pos -= screenCenter;
					
			// Angle is measured from the vertical axis, since x and y are passed to Atan2 in
			// swapped order.
			float angle = Mathf.Atan2(pos.x, pos.y);
			float cos = Mathf.Cos( angle );
			float sin = Mathf.Sin( angle );
			
			// Slope x/y of the direction line, used to slide the marker along the screen edges.
			float m = cos / sin;
			
			Vector3 screenBounds = screenCenter * 1f;		// Magic number to set inside screen if true
			
			// Revert correction signs if target behind camera
			pos *= changer;
			
			// Places the marker on the top or bottom edge first, then clamps to a side edge if x
			// overshoots.
			if (pos.y > 0) {
				pos = new Vector3(screenBounds.y / m, screenBounds.y);
			} else {
				pos = new Vector3(-screenBounds.y / m, -screenBounds.y);
			}
			
			if (pos.x > screenBounds.x) {
				pos = new Vector3(screenBounds.x, screenBounds.x * m);
			} else if (pos.x < -screenBounds.x) {
				pos = new Vector3(-screenBounds.x, -screenBounds.x * m);
			}
			
			t.localPosition = new Vector3(pos.x, pos.y);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Checks periodically if target is off screen
	/// </summary>
	IEnumerator _WaitForTargetOffscreen()
	{		
		while (activated)
		{
			Vector3 pos = worldCamera.WorldToScreenPoint(target.position);

			// If the mob is ouside of screen
			if (!(pos.z > 0 && pos.x > 0 && pos.x < Screen.width && pos.y > 0 && pos.y < Screen.height))
			{	// Show indicator
				sprite.enabled = true;
				StartCoroutine(_DrawOffscreenIndicator());
				break;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
}
