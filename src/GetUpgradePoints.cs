using UnityEngine;

public class GetUpgradePoints : MonoBehaviour {

   #region Members
   public int price;
   public int upgPoints;
   #endregion

   void OnClick()
   {
      // ValueLost is assumed to take the price and return true only when it can be paid.
      if( GameController.instance.accountingSystem.ValueLost( price ) ) 
      {
         int newPoints;  //new points
         // Reloads from storage rather than trusting the cached value, then writes back the sum.
         GameState.instance.LoadData(DB.STAT_UPGRADE_POINTS, out newPoints, 0); //load curren upgrade points
         newPoints += upgPoints; //increase them on upgPoints value
         GameState.instance.SaveData( DB.STAT_UPGRADE_POINTS, newPoints ); //save them
         UpgradesController.instance.upgradePoints = newPoints;   //save new points
         UpgradesController.instance.upgradePointsLabel.text = "UPGRADE POINTS: " + newPoints.ToString(); //refresh label on the menu
         UpgradesController.instance.gameOverPointsLabel.text = "Points: " + newPoints.ToString(); //refresh label on the menu
         UpgradesController.instance.gameOverPointsLabel2.text = "Points: " + newPoints.ToString(); //refresh label on the menu
         UpgradesController.instance.victoryPointsLabel.text = "Points: " + newPoints.ToString(); //refresh label on the menu
         // Refreshes the coin labels after the spend.
         GameEvents.OnCoinRecalculation();  //recalculate points
         MasterAudio.PlaySound( "Click" );  
      }
      else  //if we can't afford it - error
      {
         MasterAudio.PlaySound( "Click", "canttouchme" );
      }
   }
}
