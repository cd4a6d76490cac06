// Stands in for the Facebook SDK for Unity: a plain stand-in written for this project, not the
// SDK's code. It is a sign-in stand-in: signing in always works and a feed post is only printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
}

public static class FB
{
	static bool loggedIn;

	public static bool IsLoggedIn { get { return loggedIn; } }

	public static void Init(Action onInitComplete)
	{
		EngineHost.Output("[facebook] initialised");
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		loggedIn = true;
		EngineHost.Output("[facebook] signed in (" + scope + ")");
		if (callback != null)
			callback(new FBResult());
	}

	public static void Logout()
	{
		loggedIn = false;
		EngineHost.Output("[facebook] signed out");
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		if (!loggedIn)
		{
			EngineHost.Output("[facebook] feed not posted: not signed in");
			if (callback != null)
				callback(new FBResult());
			return;
		}
		EngineHost.Output("[facebook] feed posted: " + linkDescription);
		if (callback != null)
			callback(new FBResult());
	}
}
