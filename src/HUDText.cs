using UnityEngine;

/// <summary>
/// {"Basic HUDText attached on HUDRoot prefab"}
/// Source "http://forum.unity3d.com/threads/137366-Showing-damage-via-a-floating-3D-text-(Part-2-Anchoring-to-a-world-object)"
/// </summary>

public class HUDText : HUDOwner
{
	/// <summary>
	/// Type and text are set on the prefab and pushed through SetValue once at Start.
	/// </summary>
	public kHUDComponentType type;
	public string text;
	
	// Use this for initialization
	void Start ()
	{
		// Use this to set the type that used on prefab
		SetValue( type, text );
	}
}
