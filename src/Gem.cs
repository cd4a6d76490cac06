using UnityEngine;
using System.Collections;

/// <summary>
/// Regular gem that shows a shine particle at random positions over time.
/// </summary>
public class Gem : GridElement {

   #region Members

   public float minShineTimer = 15;
   public float maxShineTimer = 30;

   public ParticleSystem particleShine;
   public Vector2[] shinePosition;  //shine position on the object
   int shinePositionCount;

   /// <summary>
   /// Set once in Awake and never cleared here, so the shine loop runs until the object is
   /// destroyed.
   /// </summary>
   bool isAlive;
   #endregion
   
   #region Monobehaviour functions
   void Awake()
   {
      t = transform; //our transform cache, because it used alot
      shinePositionCount = shinePosition.Length; //well, cache this stuff too
      isAlive = true;
   }

   IEnumerator Start()
   {
      // A random start delay spreads out the shines of gems spawned together.
      yield return new WaitForSeconds( Random.Range( 0f, maxShineTimer  ) ); //wait
      StartCoroutine( _Update() ); //start updates after some time
   }
   #endregion

   #region Overriden functions
   public override bool IsWinStone()
   {
      return false;
   }
   #endregion

   #region Regular functions

   //update shine effect from time to time
   IEnumerator _Update()
   {
      while( isAlive )
      {
         Shine();
         // Float Random.Range, so the gap falls between minShineTimer and maxShineTimer.
         yield return new WaitForSeconds( Random.Range( minShineTimer, maxShineTimer ) ); //shine again after some time
      }
   }

   //shine on the object
   void Shine()
   {
      // Without a particle system or positions the loop still runs but shows nothing.
      if( particleShine && shinePositionCount > 0 )  //if our shine object and our positions > 0 - play the effect
      {
         int rand = Random.Range( 0, shinePositionCount );    //choose position
         particleShine.transform.localPosition = 
            new Vector3( shinePosition[ rand ].x, shinePosition[ rand ].y, 0 ); //set new position of shine object to appear effect in appopriate place
         particleShine.Play(); //play the shine
      }
   }
   #endregion

   /// <summary>
   /// A plain gem needs no extra deactivation effect.
   /// </summary>
   public override void DeactivateWithType( kGridElementDeactivateType type )
   {
   }
}
