using UnityEngine;

/// <summary>
/// Applies the "remove ads" purchase: it is remembered for later runs and the banner goes at once.
/// </summary>
public class RemoveAdsController : MonoBehaviour {
	
	public static RemoveAdsController instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void RemoveAds()
	{
		GameController.instance.adsRemoved = true;
		// GameController loads this flag on start, so the ads stay off after a restart.
		GameState.instance.SaveData(DB.STATS_ADDS_REMOVED, true);
		ExternalsEngine.instance.RemoveFlurryADS();
	}
}
