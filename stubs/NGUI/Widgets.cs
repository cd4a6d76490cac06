// Stands in for NGUI's widgets, panel, input field and scroll view: a plain stand-in written for
// this project, not NGUI's code. Nothing is drawn; the widgets only hold what the game sets on them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIScrollView : MonoBehaviour
{
}

public static class NGUITools
{
	/// <summary>The first camera whose culling mask takes in the layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int bit = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if (cam != null && (cam.cullingMask & bit) != 0)
				return cam;
		return null;
	}
}
