using UnityEngine;

/// <summary>
/// {"You can take a screenshot"}
/// </summary>

public class UIScreenShot : MonoBehaviour
{
	void OnClick ()
	{
		// Name combines the level name and seconds since startup so repeated shots get different
		// files.
		Application.CaptureScreenshot( Application.loadedLevelName + "_" + Time.realtimeSinceStartup + ".png" );
	}
}
