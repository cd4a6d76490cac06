/*
 * Handles a store button: a click starts a purchase of its product, and the purchase event then
 * either credits 30 coins and triggers a coin recalculation, or removes ads and hides the
 * remove-ads button. A remove-ads button that starts after ads are already removed hides itself at
 * once.
 */
using UnityEngine;

public class InAppButtonClick : MonoBehaviour 
{
	public string productID;

	void Start()
	{
		if(GameController.instance.adsRemoved && productID == "ads_remove_meme")
			Hide();

		ExternalsEngine.inAppPurchased += OnInAppPurchased;
	}

	void OnInAppPurchased(string itemCode)
	{
		if(itemCode == "buy_meme_coins" && productID == "buy_meme_coins")
		{
			GameController.instance.accountingSystem.ValueGained(30);
			GameEvents.OnCoinRecalculation();
		}
		else if(itemCode == "ads_remove_glassmountain" && productID == "ads_remove_meme")
		{
			RemoveAdsController.instance.RemoveAds();
			Hide();
		}
	}
	
	void OnClick()
	{
		// The remove-ads button buys the store's product, whose purchase event OnInAppPurchased waits for.
		ExternalsEngine.instance.BuyInAppsItem(productID == "ads_remove_meme" ? InAppsController.REMOVE_ADS : productID);
		MasterAudio.PlaySound("Click", "Click", 1f);
	}
	
	void Hide()
	{
		if(productID == "ads_remove_meme")
			gameObject.SetActive(false);
	}
}
