using UnityEngine;

/// <summary>
/// Scales the game to the screen's aspect ratio against the 480x800 design resolution. It is
/// static and computed on each read, so it is valid before any Awake.
/// </summary>
public static class ResolutionIndependent
{
	/// <summary>
	/// 1 at 480x800. A wider screen gives more than 1 and a narrower one less; for example 600x800
	/// gives 1.25.
	/// </summary>
	public static float modifier
	{
		get
		{
			return ((float)Screen.width / Screen.height) / (DB.DEFAULT_RESOLUTION_WIDTH / DB.DEFAULT_RESOLUTION_HEIGHT);
		}
	}
}
