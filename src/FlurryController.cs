/*
 * Drives Flurry on Android. Awake starts a session with the key and ad flag from ExternalsEngine,
 * and OnEnable and OnDisable attach and detach the plugin's ad events. Ads go out through
 * FetchAdForSpace. When the plugin reports an ad received, spaceDidReceiveAdEvent shows it if the
 * space is one of the two configured on ExternalsEngine. lastSpaceUsed and lastPositionUsed, set
 * by FetchAndDisplayAdForSpace, drive the retries: a failure for that space schedules a new
 * attempt after ten seconds, and RemoveAdFromSpace cancels any pending one.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurryController : MonoBehaviour 
{
    /// <summary>
    /// Stays null until the first FetchAndDisplayAdForSpace, so before then a failure for any
    /// non-null space schedules no retry.
    /// </summary>
    string lastSpaceUsed = null;
	FlurryAdPosition lastPositionUsed;
	
	public FlurryController()
	{
	}
	
	/// <summary>
	/// The plugin events are static, so each handler added here is removed again in OnDisable to
	/// keep them from calling a disabled or destroyed component.
	/// </summary>
	void	OnEnable()
	{
		// subscribe on enable
		FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent += onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent += onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent += onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent += onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent += onVideoCompletedEvent;
	}
	
	void	OnDisable()
	{
		// unsubscribe on disable
		FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent -= onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent -= onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent -= onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent -= onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent -= onVideoCompletedEvent;
	}
	
	void	Awake()
	{
		// Starting the session in Awake puts it ahead of the Start methods in the scene, which may
		// already log events.
		FlurryAndroid.onStartSession(ExternalsEngine.instance.flurryApplicationKeyAndroid, ExternalsEngine.instance.useFlurryADS, false);
	}
	
	public void	LogEvent(string eventName, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, isTimed);
	}
	
	public void	LogEventWithParameters(string eventName, Dictionary<string,string> parameters, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, parameters, isTimed);
	}
	
	
	public void	EndTimedEvent(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public void	EndTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		if(parameters == null)
			parameters = new Dictionary<string, string>();
	}
	
	public void	SetAge(int age)
	{
	}
	
	public void	SetGender(string gender)
	{
	}
	
	public void	SetUserId(string userId)
	{
	}
	
	// analytics stuff
	public void	SetSessionReportsOnCloseEnabled(bool sendSessionReportsOnClose)
	{
	}
	
	public void	SetSessionReportsOnPauseEnabled(bool setSessionReportsOnPauseEnabled)
	{
	}
	
	// ADS
	public void	EnableAds(bool enableAds)
	{
	}
	
	public void	AdsSetUserCookies(Dictionary<string, string> cookies)
	{
	}
	
	public void	AdsClearUserCookies()
	{
	}
	
	public void	AdsSetKeywords(string keywords)
	{
	}
	
	public void	AdsClearKeywords()
	{
	}
	
	public void	FetchAdForSpace(string space, FlurryAdPosition adSize)
	{
		// Any FlurryAdPosition other than Top, Fullscreen or Bottom falls back to the bottom
		// banner.
		FlurryAdPlacement	position = FlurryAdPlacement.BottomBanner;
		
		switch(adSize)
		{
		case(FlurryAdPosition.Top):
			position = FlurryAdPlacement.TopBanner;
			break;
		case(FlurryAdPosition.Fullscreen):
			position = FlurryAdPlacement.FullscreenAd;
			break;
		case(FlurryAdPosition.Bottom):
			position = FlurryAdPlacement.BottomBanner;
			break;
		}
		
		FlurryAndroid.fetchAdsForSpace(space, position);
	}
	
	public bool	IsAdAvailableForSpace(string space, FlurryAdPosition adSize)
	{		
		return true;
	}
	
	public void	FetchAndDisplayAdForSpace(string space, FlurryAdPosition adSize)
	{
        // Recorded before the fetch so the failure handlers can match the space and retry with the
        // same arguments.
        lastSpaceUsed = space;
		lastPositionUsed = adSize;
		FetchAdForSpace(space, adSize);
	}
	
	public void DisplayAdForSpace(string space, FlurryAdPosition adSize)
	{		
		// Same mapping as FetchAdForSpace, with the same bottom banner fallback.
		FlurryAdPlacement	position = FlurryAdPlacement.BottomBanner;
		
		switch(adSize)
		{
		case(FlurryAdPosition.Top):
			position = FlurryAdPlacement.TopBanner;
			break;
		case(FlurryAdPosition.Fullscreen):
			position = FlurryAdPlacement.FullscreenAd;
			break;
		case(FlurryAdPosition.Bottom):
			position = FlurryAdPlacement.BottomBanner;
			break;
		}

		FlurryAndroid.displayAd(space, position, 10000);
	}

	/// Removes the ad from the given space and cancels any pending retry.
    public void RemoveAdFromSpace(string space)
    {
		// Both kinds of retry are cancelled so a removed ad is not fetched back ten seconds later.
		if(IsInvoking("retryLastFetchAndDisplay"))
		{
			CancelInvoke("retryLastFetchAndDisplay");
		}
		CancelInvoke("retryLastFetch");
		FlurryAndroid.removeAd(space);
    }


    void spaceDidDismissEvent(string space)
    {
    }


    void spaceWillLeaveApplicationEvent(string space)
    {
    }


    void spaceDidFailToRenderEvent(string space)
    {
    }


    // fired when an ad is successfully downloaded and ready for display
    void spaceDidReceiveAdEvent(string space)
    {
        // The fullscreen space is checked first. A received ad for any space other than the two
        // configured ones is not displayed.
        if (space == ExternalsEngine.instance.flurryFullscreenADSpace)
        {
            DisplayAdForSpace(space, FlurryAdPosition.Fullscreen);
        }
        else if (space == ExternalsEngine.instance.flurryAdSpace)
        {
            DisplayAdForSpace(space, ExternalsEngine.instance.flurryAdSize);
		}
    }

    // fired when an ad fails download or no more ads are available for the device/user
    void spaceDidFailToReceiveAdEvent(string space)
    {
		// Only the space from the last FetchAndDisplayAdForSpace is retried. A pending retry is
		// cancelled first, so repeated failures leave one retry, ten seconds after the latest
		// failure.
		if(lastSpaceUsed == space)
		{
			if(IsInvoking("retryLastFetchAndDisplay"))
			{
				CancelInvoke("retryLastFetchAndDisplay");
			}
			
			Invoke("retryLastFetchAndDisplay", 10);
		}
	}

	// fired when we have failed to fetch an ad so we retry a new fetch and display
	void retryLastFetchAndDisplay()
	{
		// Goes back through FetchAndDisplayAdForSpace, which records the same space and position
		// again. Display then follows from spaceDidReceiveAdEvent.
		FetchAndDisplayAdForSpace(lastSpaceUsed, lastPositionUsed);
	}

	// fired when we fail to receive an ad so we try fetching it again
	void retryLastFetch()
	{
		// Fetches without touching the recorded fields.
		FetchAdForSpace(lastSpaceUsed, lastPositionUsed);	
	}


    void onCurrencyValueUpdatedEvent(string currency, float amount)
    {
    }


    void videoDidFinishEvent(string space)
    {
    }

	// FlurryManager
	
	void adAvailableForSpaceEvent(string adSpace)
	{
	}
	
	void adNotAvailableForSpaceEvent(string adSpace)
	{
		// Same single pending retry scheme as spaceDidFailToReceiveAdEvent, but it schedules
		// retryLastFetch.
		if(lastSpaceUsed == adSpace)
		{
			if(IsInvoking("retryLastFetch"))
			{
				CancelInvoke("retryLastFetch");
			}
			
			Invoke("retryLastFetch", 10);
		}
	}
	
	void onAdClosedEvent(string adSpace)
	{
	}
	
	void onApplicationExitEvent(string adSpace)
	{
	}
	
	void onRenderFailedEvent(string adSpace)
	{
	}
	
	void onAdClickedEvent(string adSpace)
	{
	}
	
	void onAdOpenedEvent(string adSpace)
	{
	}

	void onVideoCompletedEvent(string adSpace)
	{
	}
}
