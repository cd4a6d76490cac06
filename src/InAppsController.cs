/*
 * Connects Android in-app billing to the game. OnEnable hooks the billing plugin's events and
 * starts the service with the store key from ExternalsEngine. OnDisable unhooks them and stops the
 * service. BuyItem starts a purchase by product id. Only purchase success and failure are passed
 * on to ExternalsEngine, each with its product id; the other events are received and go no
 * further.
 */
using UnityEngine;

public class InAppsController : MonoBehaviour
{
	/// <summary>
	/// Product id strings in the form BuyItem passes to the store.
	/// </summary>
	public const string		REMOVE_ADS = "ads_remove_glassmountain";
	public const string		BUY_COINS  = "buy_meme_coins";
	
	public InAppsController()
	{
	}
	
	void	OnEnable()
	{
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	
		// Subscribing before init means events raised while the service starts already reach the
		// handlers.
		IABAndroid.init(ExternalsEngine.instance.androidStoreEncodedKey);
	}
	
	void	OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
			
		// Pairs with init in OnEnable, so every enable starts the service again after a disable.
		IABAndroid.stopBillingService();
	}
	
	public void		BuyItem(string productId)
	{
		IABAndroid.purchaseProduct(productId);
	}
	
	public void		RestorePurchases()
	{
		
	}

	void						billingSupportedEvent( bool isSupported )
	{
	}
	
	void						purchaseSignatureVerifiedEvent( string signedData, string signature )
    {
    }

	void						purchaseSucceededEvent( string productId )
    {
		ExternalsEngine.instance.OnInAppPurchased(productId);
    }

    void						purchaseCancelledEvent( string productId )
    {
    }

    void    	 				purchaseRefundedEvent( string productId )
    {
    }

    void						purchaseFailedEvent( string productId )
    {
		ExternalsEngine.instance.OnInAppPurchaseFailed(productId);
    }

    void     	 				transactionsRestoredEvent()
    {
    }

    void    	 				transactionRestoreFailedEvent(string error)
    {
    }
}
