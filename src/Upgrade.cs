/*
 * Runs one upgrade button: it shows the next price and progress as LEVEL: n/max, spends
 * UpgradesController points on click, and saves the reached level through GameState. upgradeCost
 * holds one price per level, so its length is the level cap. After a purchase it raises
 * upgradeCompleted, which UpgradesController uses to save the new balance, and every enabled
 * Upgrade uses to recolour its price.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour {

	public UILabel price;
	public UILabel level;
	public GameObject upgButton;
	public kUpgradeID id;
	private string upgradeName;
	public int[] upgradeCost;
	private int upgradeLimit;
	private int currentUpgrade;

	private void Awake() {
		upgradeLimit = upgradeCost.Length;
		upgradeName = System.Enum.GetName(typeof(kUpgradeID),id);
		
		
		// Reads the saved level, which defaults to 0. The key is the same one that
		// UpgradesController.LoadUp builds for this enum value.
		GameState.instance.LoadData("UPGRADE_"+upgradeName, out currentUpgrade, 0);
		
		// At the cap there is no next price, and upgradeCost[upgradeLimit] would be out of range,
		// so the label stays empty. For example, with three costs and level 3 saved, the price is
		// blank and the level reads LEVEL: 3/3.
		price.text = (currentUpgrade == upgradeLimit) ? string.Empty : upgradeCost[currentUpgrade].ToString();
		level.text = "LEVEL: "+currentUpgrade+"/"+upgradeLimit;
	}
	
	private void Start() {
		SetPriceColor();
		// levelUnlocked is subscribed here and removed in OnDestroy, so unlike upgradeCompleted it
		// keeps firing while the object is disabled.
		GameEvents.levelUnlocked+=OnLevelUnlocked;
	}
	
	private void OnDestroy() {
		GameEvents.levelUnlocked-=OnLevelUnlocked;
	}
	
	void OnEnable () {
		GameEvents.upgradeCompleted += OnUpgradeComplete;
	}
	
	void OnDisable () {
		GameEvents.upgradeCompleted -= OnUpgradeComplete;
	}
	
	private void OnClick() {
		TryUpgrade();
	}
	
	private void TryUpgrade() {
		if(currentUpgrade < upgradeLimit) {
			if(UpgradesController.instance.upgradePoints >= upgradeCost[currentUpgrade]) { //If enough points 
				// The points are subtracted before the event is raised, so UpgradesController
				// saves the already reduced balance.
				UpgradesController.instance.upgradePoints -= upgradeCost[currentUpgrade]; //subtract points 
				currentUpgrade++; //upgrade 

				if(currentUpgrade < upgradeLimit) { //upgrade until reach upgradeLimit
					price.text = upgradeCost[currentUpgrade].ToString();
				}
				else { //turn off upgrade button once its complete
					price.text = string.Empty;
					level.color = new Color(39f/255,129f/255,20f/255,1); //Color status text
					upgButton.SetActive(false);
				}
				level.text = "LEVEL: "+currentUpgrade+"/"+upgradeLimit; //update status text
				
			
				
				GameState.instance.SaveData("UPGRADE_"+upgradeName, currentUpgrade); //save to hdd
				GameEvents.OnUpgradeComplete(id); //notify game that there was a upgrade completed
				MasterAudio.PlaySound("Click","Click");
				ExternalsEngine.instance.EventTriggered("Upgrade Completed: "+upgradeName);
			}
			else {
				MasterAudio.PlaySound("Click","canttouchme");

			}
		}
	}
	
	void OnUpgradeComplete(kUpgradeID id) {
		SetPriceColor();
	}
	
	void OnLevelUnlocked () {
		SetPriceColor();
	}
	
	private void SetPriceColor() {
		if(currentUpgrade < upgradeLimit) { //if not yet fully upgraded
			// Red when the points fall short of the next cost, green otherwise. For example, 40
			// points against a cost of 50 gives red.
			if(UpgradesController.instance.upgradePoints < upgradeCost[currentUpgrade]) {
				price.color = new Color(129f/255, 39f/255,20f/255,1); //cant buy yet
			}
			else {
				price.color = new Color(39f/255,129f/255,20f/255,1); //can buy
			}
		}
		else { //fully upgraded
			price.text = string.Empty;
			level.color = new Color(39f/255,129f/255,20f/255,1);
			upgButton.SetActive(false);
		}
	}
	
}
