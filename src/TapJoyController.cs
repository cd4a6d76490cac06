/*
 * Bridges the Tapjoy plugin to the game. OnEnable adds the plugin component to this object and
 * subscribes the handlers. Start attaches the thread to the Java VM, names this object as callback
 * target, connects with the app id and secret from ExternalsEngine and asks for the balance.
 * Results come back as events: the balance ones write pointsOwned and then call
 * OnUpdatedTapJoyPoints, while connection, spend, view and offer events are forwarded as calls.
 * Unity runs OnEnable before Start, so the component and subscriptions exist before the connect
 * request.
 */
using UnityEngine;

public class TapJoyController : MonoBehaviour
{	
	/// <summary>
	/// Last balance reported by the plugin, or -1 after a failed balance request; it stays 0 until
	/// the first report.
	/// </summary>
	public int		pointsOwned;
	
	public TapJoyController()
	{
	}
	
	void	Start()
	{
		// Attaches the calling thread to the Java VM before the plugin's Java calls below.
		AndroidJNI.AttachCurrentThread();
		TapjoyPlugin.EnableLogging(true);
		// Passes this object's name so the plugin knows where to send its messages.
		TapjoyPlugin.SetCallbackHandler(this.gameObject.name);
		TapjoyPlugin.RequestTapjoyConnect(ExternalsEngine.instance.tapJoyAppIDAndroid, ExternalsEngine.instance.tapJoySecretKeyAndroid);
		
		// Asks for the balance at once. The connect handler asks again once connected.
		GetTapPoints();
	}
	
	void	OnEnable()
	{
		// Adds the plugin component before any subscription, on every enable.
		this.gameObject.AddComponent("TapjoyPlugin");
		// Subscribe to events
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded += HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed += HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
		TapjoyPlugin.showOffersFailed += HandleShowOffersFailed;
	}
	
	void	OnDisable()
	{
		// Unsubscribe to events
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
		
		TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded -= HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed -= HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
		TapjoyPlugin.showOffersFailed -= HandleShowOffersFailed;
	}
	
	public void	HandleTapjoyConnectSuccess()
	{
		ExternalsEngine.instance.OnConnectedTapJoy(true);
		// Refreshes the balance now that the connection exists. The answer arrives in
		// HandleGetTapPointsSucceeded or HandleGetTapPointsFailed.
		TapjoyPlugin.GetTapPoints();
		Debug.Log("HandleTapjoyConnectSuccess");
	}
	
	public void	HandleTapjoyConnectFailed()
	{
		ExternalsEngine.instance.OnConnectedTapJoy(false);
		Debug.Log("HandleTapjoyConnectFailed");
	}
	
	void HandleGetTapPointsSucceeded(int points)
	{
		Debug.Log("Got tap points: " + points);
		pointsOwned = points;
		ExternalsEngine.instance.OnUpdatedTapJoyPoints();
		Debug.Log("HandleGetTapPointsSucceeded");
	}
	
	public void	HandleGetTapPointsFailed()
	{
		// -1 marks an unknown balance, apart from a real 0, and listeners are told just as on
		// success.
		pointsOwned = -1;
		ExternalsEngine.instance.OnUpdatedTapJoyPoints();
		Debug.Log("HandleGetTapPointsFailed");
	}
	
	public void	HandleSpendTapPointsSucceeded(int points)
	{
		// Stores the balance passed by the plugin, then sends the points update before the spend
		// result.
		pointsOwned = points;
		ExternalsEngine.instance.OnUpdatedTapJoyPoints();
		ExternalsEngine.instance.OnSpentTapJoyPoints(true);
		Debug.Log("HandleSpendTapPointsSucceeded");
	}
	
	public void	HandleSpendTapPointsFailed()
	{
		// A failed spend leaves pointsOwned unchanged.
		ExternalsEngine.instance.OnSpentTapJoyPoints(false);
		Debug.Log("HandleSpendTapPointsFailed");
	}
	
	public void	HandleAwardTapPointsSucceeded()
	{
		// The award event carries no count, so the balance is read back with QueryTapPoints.
		pointsOwned = TapjoyPlugin.QueryTapPoints();
		ExternalsEngine.instance.OnUpdatedTapJoyPoints();
		Debug.Log("HandleAwardTapPointsSucceeded");
	}
	
	public void	HandleAwardTapPointsFailed()
	{
		// A failed award changes no balance and notifies nobody.
		Debug.Log("HandleAwardTapPointsFailed");
	}
	
	public void	HandleTapPointsEarned(int points)
	{
		pointsOwned = points;
		ExternalsEngine.instance.OnUpdatedTapJoyPoints();
		Debug.Log("HandleTapPointsEarned");
	}
	
	public void	HandleGetFullScreenAdSucceeded()
	{
		Debug.Log("HandleGetFullScreenAdSucceeded");
	}
	
	public void	HandleGetFullScreenAdFailed()
	{
		Debug.Log("HandleGetFullScreenAdFailed");
	}
	
	public void	HandleGetDisplayAdSucceeded()
	{
		Debug.Log("HandleGetDisplayAdSucceeded");
	}
	
	public void	HandleGetDisplayAdFailed()
	{
		Debug.Log("HandleGetDisplayAdFailed");
	}
	
	public void	HandleVideoAdStarted()
	{
		Debug.Log("HandleVideoAdStarted");
	}
	
	public void	HandleVideoAdFailed()
	{
		Debug.Log("HandleVideoAdFailed");
	}
	
	public void	HandleVideoAdCompleted()
	{
		Debug.Log("HandleVideoAdCompleted");
	}
	
	public void	HandleViewOpened(TapjoyViewType viewType)
	{
		// viewType is not passed on; ExternalsEngine learns only that a view opened.
		ExternalsEngine.instance.OnTapJoyViewOpened();
		Debug.Log("HandleViewOpened");
	}
	
	public void	HandleViewClosed(TapjoyViewType viewType)
	{
		// As with opening, viewType is dropped.
		ExternalsEngine.instance.OnTapJoyViewClosed();
		Debug.Log("HandleViewClosed");
	}
	
	public void	HandleShowOffersFailed()
	{
		ExternalsEngine.instance.OnCannotShowOffers();
		Debug.Log("HandleShowOffersFailed");
	}
	
	public void	SpendTapJoyPoints(int pointCount)
	{
		// The outcome returns through HandleSpendTapPointsSucceeded or HandleSpendTapPointsFailed.
		TapjoyPlugin.SpendTapPoints(pointCount);
	}
	
	public void	DisplayOfferWall()
	{
		// If the wall cannot be shown, HandleShowOffersFailed forwards OnCannotShowOffers.
		TapjoyPlugin.ShowOffers();
	}
	
	public void	GetTapPoints()
	{
		TapjoyPlugin.GetTapPoints();
	}
	
	public int QueryTapPoints()
	{
		// Returns the plugin's value directly, without updating pointsOwned or notifying anyone.
		return TapjoyPlugin.QueryTapPoints();
	}
	
	public void AwardTapPoints(int tapPointCount)
	{
		// The result arrives in HandleAwardTapPointsSucceeded, which rereads the balance, or
		// HandleAwardTapPointsFailed.
		TapjoyPlugin.AwardTapPoints(tapPointCount);
	}
}
