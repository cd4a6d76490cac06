using UnityEngine;

public class AndroidVersion : MonoBehaviour {

	// Use this for initialization
	void Start () {
      // Parses the two digits after "API-". With "API-15" the version is 15.
      string operatingSystem = SystemInfo.operatingSystem; //Android OS 4.0.3 API-15 (IMM12D/94791) //or something like that
      int indexOf = operatingSystem.IndexOf( "API-" );
      // Throws if "API-" is missing, because IndexOf then returns -1, or if fewer than two
      // characters follow.
      version = int.Parse( operatingSystem.Substring( indexOf + 4, 2 ) );      //version number
	}
   /// <summary>
   /// Stays 0 until Start runs, so full-screen ads gated on version 11 or above are skipped before
   /// then.
   /// </summary>
   public static int version = 0;
}
