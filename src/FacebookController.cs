/*
 * Wraps the Facebook SDK for the game. Start initialises it and reports completion to
 * ExternalsEngine. PostFBFeed posts a feed story only when a session exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacebookController : MonoBehaviour 
{	
	public FacebookController()
	{
	}
	
	void	Start()
	{
		FB.Init(OnInitComplete);
	}
	
	public void	LoginToFacebook()
	{
		FB.Login("publish_actions", null);
	}
	
	public void	LogoutFromFacebook()
	{
		FB.Logout();
	}
	
	public void	PostFBFeed(string FeedToId, string FeedLink, string FeedLinkName, string FeedLinkCaption, string FeedLinkDescription, string FeedPicture, string FeedMediaSource, string FeedActionName, string FeedActionLink, string FeedReference, bool IncludeFeedProperties, Dictionary<string,string[]> FeedProperties)
	{	
		// Without a session, the post is not queued; only a login with publish_actions starts, so
		// the caller has to post again after logging in.
		if(!FB.IsLoggedIn)
		{
			LoginToFacebook();
		}
		else
		{
			FB.Feed(FeedToId, FeedLink, FeedLinkName, FeedLinkCaption, FeedLinkDescription, FeedPicture, FeedMediaSource, FeedActionName, FeedActionLink, FeedReference, FeedProperties, FacebookFeedCallback);
		}
	}
	
	private void FacebookFeedCallback(FBResult response)
	{
	}
	
	private void	OnInitComplete()
	{
		ExternalsEngine.instance.OnFacebookInitialised();
	}
}
