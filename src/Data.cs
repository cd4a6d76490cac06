using UnityEngine;

/// <summary>
/// Scene-wide registry of gem prefabs, reached through the static instance set in Awake.
/// </summary>
public class Data : MonoBehaviour {
    #region Members

    public GameObject[] elementPrefab;
    int elementCount;
   
    public GameObject[] luckyElementPrefab;
    int luckyElementCount;
    //other stuff

    public GameObject bullet;

    public GameObject winElement;

    #endregion
    #region Monobehaviour functions

    //our instance
    public static Data instance;

    void Awake()
    {
       instance = this; //we need it
       // Random picks index up to this cached count, so the prefab array must not change size
       // after Awake.
       elementCount = elementPrefab.Length; //calculate the length here (it reduces garbage at runtime)
    }

    #endregion

    #region Public functions

    //get random element from available types
    public GameObject GetRandomElement()
    {
       // The int overload of Random.Range excludes its upper bound, so every prefab index can come
       // out.
       return elementPrefab[ Random.Range(0, elementCount) ];
    }

   //get random element from available types
   public GameObject GetRandomElementInRange(int a, int b)
   {
      // Lucky chance is 10 plus upgrade slot 1, out of 100. With upgrade 5 that is a 15 percent
      // chance.
      float luckCheck = Random.Range( 0f, 100f );
      if( luckCheck < DB.LUCK_DEFAULT_LUCKY_MEME_CHANCE + UpgradesController.instance.upgrade[ (int)kUpgradeID.Luck ] )
      {
         // The same index range serves both arrays, so luckyElementPrefab needs at least b
         // entries.
         return luckyElementPrefab[ Random.Range(a, b) ];
      }
      return elementPrefab[ Random.Range(a, b) ];
   }

   //give object of specific element type
   public GameObject GetElementOfType(kGridElementID type)
   {
      // The enum value is used as a direct index, so prefab order must match kGridElementID.
      return elementPrefab[ (int)type ];
   }

    #endregion
}
