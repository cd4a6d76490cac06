// Stands in for the Flurry analytics and ads plug-in for Android: a plain stand-in written for
// this project, not the plug-in's code. Events are printed; an ad asked for arrives at once and is
// remembered while shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FlurryAdPlacement { TopBanner, BottomBanner, FullscreenAd }

public static class FlurryAndroid
{
	static readonly Dictionary<string, FlurryAdPlacement> shownAds = new Dictionary<string, FlurryAdPlacement>();

	/// <summary>
	/// apiKey, enableAds and testAds are ignored; no session reaches the Flurry service.
	/// </summary>
	public static void onStartSession(string apiKey, bool enableAds, bool testAds)
	{
		EngineHost.Output("[flurry] session started");
	}

	public static void logEvent(string name, bool timed)
	{
		EngineHost.Output("[flurry] event: " + name + (timed ? " (timed)" : ""));
	}

	public static void logEvent(string name, Dictionary<string, string> parameters, bool timed)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
			foreach (KeyValuePair<string, string> kv in parameters)
				pairs.Add(kv.Key + "=" + kv.Value);
		EngineHost.Output("[flurry] event: " + name + " {" + string.Join(", ", pairs) + "}" + (timed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string name)
	{
		EngineHost.Output("[flurry] timed event ended: " + name);
	}

	public static void fetchAdsForSpace(string space, FlurryAdPlacement placement)
	{
		EngineHost.Output("[flurry] ad fetched: " + space + " (" + placement + ")");
		FlurryAndroidManager.AdArrived(space);
	}

	/// <summary>
	/// timeout is ignored; the ad stays until removeAd.
	/// </summary>
	public static void displayAd(string space, FlurryAdPlacement placement, long timeout)
	{
		shownAds[space] = placement;
		EngineHost.Output("[flurry] ad shown: " + space + " (" + placement + ")");
	}

	public static void removeAd(string space)
	{
		EngineHost.Output(shownAds.Remove(space) ? "[flurry] ad removed: " + space : "[flurry] no ad shown to remove: " + space);
	}
}

public static class FlurryAndroidManager
{
	/// <summary>
	/// Only spaceDidReceiveAdEvent is raised here, by fetchAdsForSpace; no fetch fails and no ad
	/// closes.
	/// </summary>
	public static event Action<string> adAvailableForSpaceEvent;
	public static event Action<string> adNotAvailableForSpaceEvent;
	public static event Action<string> onAdClosedEvent;
	public static event Action<string> onApplicationExitEvent;
	public static event Action<string> onRenderFailedEvent;
	public static event Action<string> spaceDidFailToReceiveAdEvent;
	public static event Action<string> spaceDidReceiveAdEvent;
	public static event Action<string> onAdClickedEvent;
	public static event Action<string> onAdOpenedEvent;
	public static event Action<string> onVideoCompletedEvent;

	internal static void AdArrived(string space)
	{
		if (spaceDidReceiveAdEvent != null)
			spaceDidReceiveAdEvent(space);
	}
}
