/*
 * Saves PNG screenshots at several fixed sizes when K is pressed. For each size, every camera
 * renders in turn into one offscreen texture, and its pixels are copied into a readable texture,
 * encoded and written to a folder beside the data path. The counter numbers each set and rises
 * once per key press, so all sizes from one press share a number.
 */
using UnityEngine;
using System.IO;

public class HiResScreenShots : MonoBehaviour {
	
	[System.Serializable]
	public class ScreenShotType {
		public int width = 0;
		public int height = 0;
	}
	
	public string capturePrefix = "IOS";
	
	public ScreenShotType[] typesToCapture;
	
	int counter = 0;
	
	void Update () {
		
		
		if(Input.GetKeyDown("k")) {

			foreach( ScreenShotType type in typesToCapture )
			{

                // create screenshot objects
				RenderTexture rt = new RenderTexture(type.width, type.height, 24);
				
				Texture2D screenShot = new Texture2D(type.width, type.height, TextureFormat.RGB24, false);
				
				foreach(Camera camera in Camera.allCameras) {
					
					camera.targetTexture = rt;
					camera.Render();
					camera.targetTexture = null;
					
				}
				
				// ReadPixels copies from the active render texture, so rt has to be made active
				// first.
				RenderTexture.active = rt;
				screenShot.ReadPixels(new Rect(0f, 0f, type.width, type.height), 0, 0);
				Camera.main.targetTexture = null;
				RenderTexture.active = null; // added to avoid errors 
				Destroy(rt);
				
                // get png data
				byte[] bytes = screenShot.EncodeToPNG();
				Destroy(screenShot);
				
                // create new name
				var path = Application.dataPath + "/../screenshots/" + capturePrefix + "_screen" + type.width.ToString () + "x" + type.height.ToString() + "_" + counter.ToString() + ".png";
				
				// For example, prefix IOS at size 1024x768 on the first press gives
				// IOS_screen1024x768_0.png. The screenshots folder must already exist, or
				// WriteAllBytes throws.
				File.WriteAllBytes(path, bytes);
				
				Debug.Log(string.Format("Took screenshot to: {0}", path));

            }

            counter++;

        }

    }

}
