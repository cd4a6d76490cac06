/*
 * Holds the upgrade point balance and a table of levels per upgrade, reached through the static
 * instance that Upgrade reads and spends from. Awake sets instance and loads both from GameState.
 * On upgradeCompleted it advances that upgrade's level, saves the balance and shows it on four
 * labels. On levelUnlocked it reloads the balance from storage.
 */
using UnityEngine;

public class UpgradesController : MonoBehaviour {
	
	public int upgradePoints;
	[HideInInspector]
	public int[] upgrade;
	
	public UILabel upgradePointsLabel, victoryPointsLabel, gameOverPointsLabel, gameOverPointsLabel2;
	public static UpgradesController instance;
	
	private void Awake() {
		instance = this;
		LoadUp();
		GameState.instance.LoadData("StatUpgradePoints", out upgradePoints, 0);
	}
	
	private void Start () {
		upgradePointsLabel.text = "UPGRADE POINTS: "+upgradePoints;
	}
	
	private void OnEnable () {
		GameEvents.upgradeCompleted += OnUpgradeComplete;
		GameEvents.levelUnlocked +=  OnLevelUnlocked;
	}
	
	private void OnDisable () {
		GameEvents.upgradeCompleted -= OnUpgradeComplete;
		GameEvents.levelUnlocked -=  OnLevelUnlocked;
	}
	
	private void OnUpgradeComplete(kUpgradeID id) {
		// The enum value is used as the array index, which matches LoadUp filling index i from the
		// name of value i.
		upgrade[(int)id]++; //increment upgrade array by 1
		
		GameState.instance.SaveData("StatUpgradePoints", upgradePoints); //save it, so player cant cheat by upgrading and closing the game
		upgradePointsLabel.text = "UPGRADE POINTS: "+upgradePoints; //update text
		victoryPointsLabel.text = "Points: "+upgradePoints; //update Results text
		gameOverPointsLabel.text = "Points: "+upgradePoints;
		gameOverPointsLabel2.text = "Points: "+upgradePoints;
	}
	
	private void OnLevelUnlocked () {
		// Replaces the in-memory balance with the stored value, so any change that has not been
		// saved is dropped.
		GameState.instance.LoadData("StatUpgradePoints", out upgradePoints, 0);
		upgradePointsLabel.text = "UPGRADE POINTS: "+upgradePoints;
	}
	
	private void LoadUp() {
		int ids = System.Enum.GetNames(typeof(kUpgradeID)).Length; //get number of names in the enum
		upgrade = new int[ids];
		for(int i=0; i<ids; i++) {
			GameState.instance.LoadData("UPGRADE_"+System.Enum.GetName(typeof(kUpgradeID),i), out upgrade[i], 0);
		}
	}
	
}
