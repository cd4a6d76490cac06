using UnityEngine;

public class QuitOnBack : MonoBehaviour {
	void Update ()
    {
      // Escape only quits while the "GameMenu" scene is loaded. GetKey is true every frame the key
      // is held, so Quit may be called repeatedly.
      if( Input.GetKey( KeyCode.Escape ) && Application.loadedLevelName == "GameMenu" )
      {
         Application.Quit ();
      }
    }
}
