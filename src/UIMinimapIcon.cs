using UnityEngine;

/// <summary>
/// {"Minimap if the best example. IMO"}
/// </summary>

public class UIMinimapIcon : MonoBehaviour
{
	// VARIABLES
	float halfScreenWidth;										// Value thats get used over and over again
	float halfScreenHeight;										// Value thats get used over and over again
	Camera worldCamera;											// Camera that renders the target's layer
	UISprite sprite;											// UISprite component specifying this object
	Transform target;											// Object that we are preaty minimaping
	Transform t;												// Reference to transform component

	void Awake()
	{
		t = transform;
		sprite = GetComponent<UISprite>();
		// Half screen sizes are read once in Awake, so a later resolution change is not picked up.
		halfScreenWidth = Screen.width / 2f;
		halfScreenHeight = Screen.height / 2f;
	}
	
	public void Init ( Transform owner, Vector2 size )
	{
		target = owner;
		t.localScale = new Vector3(size.x, size.y, 1);
		
		worldCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
	}
	
	public void SetPosition()
	{
		Vector3 position = worldCamera.WorldToViewportPoint(target.position);
		// Viewport coordinates are clamped to 0..1 and shrunk by 0.8, so off-screen targets pin to
		// the map edge.
		Vector3 calculatePosition = new Vector3( Mathf.Clamp01(position.x), Mathf.Clamp01(position.y), 0f ) * 0.8f;
		// Converts to centre-origin pixels; x = 0.5 on a 1000px screen gives 0.4*1000 - 500 =
		// -100.
		t.localPosition =  new Vector3( calculatePosition.x * Screen.width - halfScreenWidth, calculatePosition.y * Screen.height - halfScreenHeight, 0 );
	}
	
	public void SetTexture(string textureName)
	{
		sprite.spriteName = textureName;
	}
		
	public void Show()
	{
		sprite.enabled = true;
	}
	
	public void Hide()
	{
		sprite.enabled = false;
	}
}
