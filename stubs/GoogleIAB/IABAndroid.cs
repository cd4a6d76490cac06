// Stands in for the Google in-app billing plug-in for Android: a plain stand-in written for this
// project, not the plug-in's code. The store it talks to answers every purchase unpaid.
using System;
using UnityEngine;

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		EngineHost.Output("[billing] started");
		IABAndroidManager.Raise(IABAndroidManager.Answer.Supported, null);
	}

	public static void purchaseProduct(string productId)
	{
		EngineHost.Output("[billing] purchase of " + productId + " cancelled (stand-in store answers unpaid)");
		IABAndroidManager.Raise(IABAndroidManager.Answer.Cancelled, productId);
	}

	public static void stopBillingService()
	{
		EngineHost.Output("[billing] stopped");
	}
}

public static class IABAndroidManager
{
	internal enum Answer { Supported, Cancelled }

	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	internal static void Raise(Answer answer, string productId)
	{
		if (answer == Answer.Supported && billingSupportedEvent != null)
			billingSupportedEvent(true);
		else if (answer == Answer.Cancelled && purchaseCancelledEvent != null)
			purchaseCancelledEvent(productId);
	}

	/// <summary>For tests only: nothing in the game or host calls it. Raises purchaseSucceededEvent as a paid purchase would.</summary>
	public static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}
}
