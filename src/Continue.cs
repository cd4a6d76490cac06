/*
 * Spends price from the accounting system to resume a lost game: it shrinks the current menu,
 * fades to black, then re-enables the grid and gun, clears grid rows, fades back, restores the
 * endless in-game menu and restarts the shoot timer. If a resume is already running or the charge
 * fails, it instead loads view 11, unless the loader is loading or the menu controller is
 * animating.
 */
using UnityEngine;

public class Continue : MonoBehaviour {

   #region Members

   public Transform currentMenu;  //Current mode (without it we won't know that we remove that on clicking continue)
   /// <summary>
   /// Stays set for the whole two-second sequence so repeated clicks are not charged again; the
   /// inner callback clears it.
   /// </summary>
   bool working;

   public int price;
   #endregion

   void OnClick()
   {
      // Because of short-circuiting, ValueLost is not called, and nothing is charged, while
      // working is set.
      if( !working && GameController.instance.accountingSystem.ValueLost( price ) ) 
      {
         working = true;
         StartCoroutine(
            currentMenu.ScaleToThroughTime( new Vector3( 1,0,1), MenuController.instance.animationDuration / 4,
            Easing.Linear, null ) ); 
         MenuController.instance.FadeBlackTo( 1f, 1f );
         // The grid is rebuilt after the first one-second fade, and play resumes only after the
         // second one-second delay.
         StartCoroutine(gameObject.DoAfter( 1f, 
         ( ) => {
            GridController.instance.gameObject.SetActive( true );
            GunController.instance.gameObject.SetActive( true );
            GridController.instance.CleanUpGridRows( 6 );
            MenuController.instance.FadeBlackTo( 0f, 1f );
            StartCoroutine(gameObject.DoAfter( 1f, 
            ( ) => {
               MenuController.instance.TurnOnInGameMenu( "EndlessMode" );
               StartCoroutine(MenuController.instance.inGameMenu.GetComponent<UIPanel>().FadeIn( 1f, Easing.Linear, null ) );
               StartCoroutine(GridController.instance.finishLine.MoveToThroughTime(
                  new Vector3( 0, GridController.instance.gSlots[ GridController.instance.finishGameAt ][ 0 ].transform.position.y, 0 ), 0.5f, Easing.Exponential.easeOut, null ) );
               GameController.instance.gameOver = false;
               GunController.instance.StartShootTimer();
               working = false;
               MenuController.instance.TurnOffCurrentMenu();
            }) );
         }) );
         ExternalsEngine.instance.EventTriggered( "Clicked On Continue" );
         GameEvents.OnCoinRecalculation();
         MasterAudio.PlaySound( "Click" );
      }
      else if( !Loader.instance.loading && !MenuController.instance.animating )
      {
         MasterAudio.PlaySound( "Click" );
         MenuController.instance.LoadViewController( 11 );
      }
   }
}
