/*
 * A single MonoBehaviour that, in Awake, adds whichever service controller components its use
 * flags turn on and exposes itself through the static instance field. Game code calls its public
 * methods, which forward to those controllers only when the matching flag is set, and for points
 * only after the connection callback has reported success. The controllers' results come back
 * through the On methods, which raise static events for subscribers; the points update also writes
 * the balance into GameState statistics. Awake must run before any other method, because no
 * controller reference is assigned anywhere else.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class ExternalsEngine : MonoBehaviour 
{
	public bool useInAppPurchasing=true;
	
	public bool useTapJoy;
	public bool useFlurry;
	public bool useFlurryADS;
	public bool useFacebook;
	public bool useRateUs;
	
	public string androidStoreEncodedKey;
	
	/// <summary>
	/// Set only by OnConnectedTapJoy. Every points method checks it, so calls made before the
	/// connection callback, or after a failed connection, do nothing or return 0.
	/// </summary>
	private bool tapJoyIsReady;
	/// <summary>
	/// Assigned in Awake; if several instances wake, the last one wins.
	/// </summary>
	public static ExternalsEngine instance;
	
	
	
	public string tapJoyAppIDiOS="YOUR_TAPJOY_APP_ID_IOS";
	public string tapJoySecretKeyiOS="YOUR_TAPJOY_SECRET_KEY_IOS";
	public string tapJoyAppIDAndroid="YOUR_TAPJOY_APP_ID_ANDROID";
	public string tapJoySecretKeyAndroid="YOUR_TAPJOY_SECRET_KEY_ANDROID";

	
	
	/// <summary>
	/// Base64 inputs to the decryption in Awake, passed in the order rjB, rjKey, rj4.
	/// Convert.FromBase64String throws FormatException on malformed text, which would stop Awake
	/// before any controller is added.
	/// </summary>
	string rj4 = "";
	string rjKey = "";
	string rjB = "";
	
	
	
	public string feedToId;
	public string feedLink;
	public string feedLinkName;
	public string feedLinkCaption;
	public string feedLinkDescription;
	public string feedPicture;
	public string feedMediaSource;
	public string facebookAppID="YOUR_FACEBOOK_APP_ID";
	public string facebookSecretKey="YOUR_FACEBOOK_SECRET_KEY";
	
	public string feedReference;
	public string feedActionName="Example Studio";
	public string feedActionLink="http://www.studio.example";
	
	/// <summary>
	/// Both are passed unchanged to every feed post. Unity's inspector does not serialize a
	/// Dictionary, so feedProperties can only be filled from code.
	/// </summary>
	public bool includeFeedProperties = false;
	public Dictionary<string, string[]> feedProperties = new Dictionary<string, string[]>();
	
	
	public string flurryApplicationKeyIOS="YOUR_FLURRY_API_KEY_IOS";
	public string flurryApplicationKeyAndroid="YOUR_FLURRY_API_KEY_ANDROID";
	public string flurryAdSpace="Glass Mountain Banner";
	public string flurryFullscreenADSpace="Glass Mountain Fullscreen";
	public FlurryAdPosition flurryAdSize = FlurryAdPosition.Top;
	

	public const string iTunesAppID="YOUR_ITUNES_APP_ID";
	private const string rateUsAndroidAppUrl="";
	
	
	private TapJoyController tapJoyInstance;
	private FlurryController flurryInstance;
	private InAppsController inAppsInstance;
	private FacebookController facebookInstance = null;
	private RateUsController rateUsInstance;
	
	public void Awake()
	{
		// Set before the AddComponent calls because Unity runs each added component's Awake inside
		// AddComponent, so instance is already valid by then.
		instance = this;
		
		//decrypt
		androidStoreEncodedKey = RijndaelEncryptor.DecryptStringFromBytes(Convert.FromBase64String(rjB),Convert.FromBase64String(rjKey),Convert.FromBase64String(rj4));
		
		if(useTapJoy)
		{
			// The string overload returns Component, and the as cast gives null if the named type
			// is not a TapJoyController.
			tapJoyInstance = gameObject.AddComponent("TapJoyController") as TapJoyController;
		}
		if(useInAppPurchasing)
		{
			inAppsInstance = gameObject.AddComponent("InAppsController") as InAppsController;
		}
		
		if(useFlurry)
		{
			flurryInstance = gameObject.AddComponent("FlurryController") as FlurryController;
			if(useFlurryADS)
			{
				// Ad setup happens only when both flags are set, since flurryInstance exists only
				// inside this branch.
				flurryInstance.EnableAds(false);
			}
		}
		
		if(useFacebook)
		{
			facebookInstance = gameObject.AddComponent("FacebookController") as FacebookController;
		}
		
		if(useRateUs)
		{
			rateUsInstance = gameObject.AddComponent("RateUsController") as RateUsController;
			
			rateUsInstance.url=string.Empty;
			
		}
	}
	
	
	//TapJoy events
	
	#region TapJoy
	public static event Action updatedTapJoyPoints;
	
	public static event Action<bool> spentTapJoyPoints;
	
	public static event Action<bool> connectedTapJoy;
	
	public static event Action cannotShowOffers;
	
	public static event Action tapJoyViewClosed;
	
	public static event Action tapJoyViewOpened;
	#endregion
	
	#region Facebook
	
	public static event Action facebookInitialised;
	
	#endregion
	
	#region InAppPurchasing
	public static event Action<string> inAppPurchased;
	
	public static event Action<string> inAppConsumed;
	
	public static event Action<string> inAppPurchaseFailed;
	
	public static event Action<string> inAppConsumeFailed;
	#endregion
	
	#region RateUs
	
	public static event Action<bool> rateUsDecisionReceived;
	
	public static event Action rateUsDecisionLater;
	
	#endregion
	
	public void SpendTapJoyPoints(int pointCount)
	{
		if(useTapJoy && tapJoyIsReady)
		{
			tapJoyInstance.SpendTapJoyPoints(pointCount);
		}
	}
	
	public void UpdateTapJoypoints()
	{
		if(useTapJoy && tapJoyIsReady)
		{
			tapJoyInstance.GetTapPoints();
		}
		
	}
	
	/// <summary>
	/// Refreshes the balance, opens the offer wall, then removes the banner ad. Nothing shown here
	/// displays the banner again afterwards, so DisplayFlurryADS has to be called for that.
	/// </summary>
	public void DisplayTapJoyOffersPage()
	{
		UpdateTapJoypoints();
		
		if(useTapJoy && tapJoyIsReady)
		{
			tapJoyInstance.DisplayOfferWall();
		}
		
		if(useFlurryADS)
		{
			RemoveFlurryADS();
		}
	}
	
	/// <summary>
	/// Returns 0 when the service is disabled or not connected, so callers cannot tell an empty
	/// balance from an unavailable service.
	/// </summary>
	public int GetTapPointsOwned()
	{
		if(useTapJoy && tapJoyIsReady)
		{
			return tapJoyInstance.QueryTapPoints();
		}
		else
		{
			return 0;
		}
	}
	
	public void AwardTapPoints(int pointsAmount)
	{
		if(useTapJoy && tapJoyIsReady)
		{
			tapJoyInstance.AwardTapPoints(pointsAmount);
		}
	}
	
	public void OnUpdatedTapJoyPoints()
	{
		// A value of -1 is skipped as no valid balance. A 0 from an unready service still passes
		// and sets StatisticsMoneyOwned to 0. For example, a connected balance of 150 sets the
		// statistic to 150 before subscribers are notified.
		int tapJoyPoints = GetTapPointsOwned();
		
		if(GameState.instance!=null && tapJoyPoints!=-1)
		{
			GameState.instance.UpdateStatistics(kStatistics.StatisticsMoneyOwned,tapJoyPoints);
		}
		
		if(updatedTapJoyPoints!=null)
		{
			updatedTapJoyPoints();
		}
	}
	
	public void OnSpentTapJoyPoints(bool successfully)
	{
		if(spentTapJoyPoints!=null)
		{
			spentTapJoyPoints(successfully);
		}
	}
	
	public void OnConnectedTapJoy(bool successfully)
	{
		// Stored before the refresh because UpdateTapJoypoints checks it. A false result blocks
		// all points calls until a later success.
		tapJoyIsReady = successfully;
		
		UpdateTapJoypoints();
		
		if(connectedTapJoy!=null)
		{
			connectedTapJoy(successfully);
		}
	}
	
	public void OnCannotShowOffers()
	{
		if(cannotShowOffers!=null)
		{
			cannotShowOffers();
		}
	}
	
	public void OnTapJoyViewClosed()
	{
		// Re-queries the balance on close, since actions taken in the wall may have changed it.
		UpdateTapJoypoints();
		
		if(tapJoyViewClosed!=null)
		{
			tapJoyViewClosed();
		}
	}
	
	public void OnTapJoyViewOpened()
	{
		if(tapJoyViewOpened!=null)
		{
			tapJoyViewOpened();
		}
	}
	
	//Facebook Events
	public void OnFacebookInitialised()
	{
		if(facebookInitialised!=null)
		{
			facebookInitialised();
		}
	}
	
	/// <summary>
	/// Sends feedText in the description slot. The parameterless overload below sends
	/// feedLinkDescription there instead, and all other arguments match.
	/// </summary>
	public void PostFacebookFeed(string feedText)
	{
		if(useFacebook)
		{
			facebookInstance.PostFBFeed(feedToId,feedLink,feedLinkName,feedLinkCaption,feedText,feedPicture,feedMediaSource,feedActionName,feedActionLink,feedReference,includeFeedProperties,feedProperties);
		}
	}
	
	public void PostFacebookFeed()
	{
		if(useFacebook)
		{
			facebookInstance.PostFBFeed(feedToId,feedLink,feedLinkName,feedLinkCaption,feedLinkDescription,feedPicture,feedMediaSource,feedActionName,feedActionLink,feedReference,includeFeedProperties,feedProperties);
		}
	}
	
	public void EventTriggered(String eventName)
	{
		if(useFlurry)
		{
			// The second argument of LogEvent selects a timed event. StopTimedEvent ends that
			// event by the same name.
			flurryInstance.LogEvent(eventName,false);
		}
	}
	
	public void StartTimedEvent(String eventName)
	{
		if(useFlurry)
		{
			flurryInstance.LogEvent(eventName,true);
		}
	}
	
	public void StopTimedEvent(String eventName)
	{
		if(useFlurry)
		{
			flurryInstance.EndTimedEvent(eventName);
		}
	}
	
	public void RemoveFlurryADS()
	{
		if(useFlurryADS)
		{
			flurryInstance.RemoveAdFromSpace(flurryAdSpace);
		}
	}
	
	public void DisplayFlurryADS()
	{
		if(useFlurryADS)
		{
			flurryInstance.FetchAndDisplayAdForSpace(flurryAdSpace,flurryAdSize);
		}
	}
	
	public void DisplayFullScreenAD()
	{
		if(useFlurryADS)
		{
			flurryInstance.FetchAndDisplayAdForSpace(flurryFullscreenADSpace,FlurryAdPosition.Fullscreen);
		}
	}
	
	public void BuyInAppsItem(string productId)
	{
		// Forwards straight to the purchase controller; outcomes surface through the
		// inAppPurchased and inAppPurchaseFailed events raised by the On methods below.
		inAppsInstance.BuyItem(productId);
	}
	
	public void BuyADRemoval()
	{
		// Buys a fixed product id through the same path as any other item.
		BuyInAppsItem("ads_remove_glassmountain");
	}
	
	public void RestorePurchases()
	{
		inAppsInstance.RestorePurchases();
	}
	
	public void OnInAppPurchased(string itemCode)
	{
		// Each On method here raises its event only when it has subscribers, and passes the item
		// code through unchanged.
		if(inAppPurchased!=null)
		{
			inAppPurchased(itemCode);
		}
	}
	
	public void OnInAppConsumed(string itemCode)
	{
		if(inAppConsumed!=null)
		{
			inAppConsumed(itemCode);
		}
	}
	
	public void OnInAppPurchaseFailed(string itemCode)
	{
		if(inAppPurchaseFailed!=null)
		{
			inAppPurchaseFailed(itemCode);
		}
	}
	
	public void OnInAppConsumeFailed(string itemCode)
	{
		if(inAppConsumeFailed!=null)
		{
			inAppConsumeFailed(itemCode);
		}
	}
	
	public void ShowRateUs()
	{
		if(useRateUs)
		{
			rateUsInstance.DisplayRateUs();
		}
	}
	
	public void OnRateUsDecisionReceived(bool willRate)
	{
		// willRate is passed on as received; a deferred choice arrives through
		// OnRateUsDecisionLater instead.
		if(rateUsDecisionReceived!=null)
		{
			rateUsDecisionReceived(willRate);
		}
	}
	
	public void OnRateUsDecisionLater()
	{
		if(rateUsDecisionLater!=null)
		{
			rateUsDecisionLater();
		}
	}
	
}
