/*
 * Shows the accounting system's current value in a label, refreshed at start and on every coin
 * recalculation event while enabled.
 */
using UnityEngine;

public class Coins : MonoBehaviour {

   public UILabel coinLabel;

	void Start () {
      UpdateLabel();
	}

   void OnEnable()
   {
      GameEvents.coinRecalculation += OnCoinRecalculation;
   }

   void OnDisable()
   {
      GameEvents.coinRecalculation -= OnCoinRecalculation;
   }

   void UpdateLabel()
   {
      coinLabel.text = GameController.instance.accountingSystem.GetCurrentValue().ToString();
   }

   void OnCoinRecalculation()
   {
      UpdateLabel();
   }
}
