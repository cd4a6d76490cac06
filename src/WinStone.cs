using System.Collections;
using UnityEngine;

/// <summary>
/// The victory target. It hops to a random neighbour slot every 15 s until the game ends.
/// </summary>
public class WinStone : GridElement {

   int v;   //vertical position on the grid
   int h;   //horizontal position on the grid
   
   #region Monobehaviour functions
   /// <summary>
   /// Activate must have set v and h before the first swap, about 15 s after Start.
   /// </summary>
   IEnumerator Start()
   {
      while( !GameController.instance.gameOver )
      {
         yield return new WaitForSeconds(15);
         // Checked again after the wait, because the game may have ended during it.
         if( !GameController.instance.gameOver )
         {
            GridSlot randomSlot = GridController.instance.GetRandomNeighbor( v, h ); //swap with a random neighbor on a grid slot
            GridController.instance.SwapGem( GridController.instance.gSlots[ v ][ h ], randomSlot );
            // The stored coordinates must follow the swap, or the next swap would use the old
            // slot.
            v = randomSlot.v; //set our new grid coord
            h = randomSlot.h; //set our new grid coord
         }
      }
   }

   public void Activate( int v, int h )   //default function of GridElement hierarchy, like initalize
   {
      this.v = v; //get our grid coords
      this.h = h;
   }
   #endregion

   #region Overriden functions
   public override bool IsWinStone()
   {
      return true;
   }

   public override void DeactivateWithType( kGridElementDeactivateType type )
   {
      // Victory is raised first. The rotate, scale and fade only animate the stone away.
      GameEvents.OnVictory();
      int randomDirection = Random.Range( 0f, 1f ) > 0.5f ? -1 : 1;  //random effect after smash
      StartCoroutine( t.LocalRotateAmountThroughTime(
         new Vector3( 0, 0, randomDirection * 360 * 3 ), 1, Easing.Linear, null ) );
      StartCoroutine( t.ScaleToThroughTime( Vector3.zero, 1, Easing.Linear, null ) );
      StartCoroutine( spriteRenderer.FadeOut( 1, Easing.Linear, null ) );
   }
   #endregion
}
