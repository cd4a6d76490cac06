// Stands in for the Tapjoy plug-in (points and offer wall): a plain stand-in written for this
// project, not the plug-in's code. The point balance the Tapjoy account would keep is kept on the
// device in PlayerPrefs under "TapjoyStandIn.Points"; every answer comes back on the next frame,
// as the plug-in's does after its round trip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Reflection;
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
	const string pointsKey = "TapjoyStandIn.Points";
	// The game's TapjoyViewType.OFFERWALL.
	const int offerWall = 0;
	static bool connected;
	static TapjoyPlugin instance;

	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action getDisplayAdSucceeded;
	public static event Action getDisplayAdFailed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static event Action showOffersFailed;
	// The handlers take the game's TapjoyViewType, which this library cannot name (the game is built
	// on top of it), so these two are kept by TapjoyViewEvent and subscribed with += and -= as events are.
	public static TapjoyViewEvent viewOpened;
	public static TapjoyViewEvent viewClosed;

	static int Balance
	{
		get { return PlayerPrefs.GetInt(pointsKey, 0); }
		set { PlayerPrefs.SetInt(pointsKey, value); }
	}

	void Awake()
	{
		instance = this;
	}

	static void Later(Action answer)
	{
		instance.StartCoroutine(NextFrame(answer));
	}

	static IEnumerator NextFrame(Action answer)
	{
		yield return null;
		answer();
	}

	// Nothing to log to, and answers are raised as events rather than sent to a handler object.
	public static void EnableLogging(bool enable)
	{
	}

	public static void SetCallbackHandler(string handlerName)
	{
	}

	public static void RequestTapjoyConnect(string appId, string secret)
	{
		connected = true;
		EngineHost.Output("[tapjoy] connected (app " + appId + ")");
		Later(() => { if (connectCallSucceeded != null) connectCallSucceeded(); });
	}

	public static void GetTapPoints()
	{
		if (!connected)
		{
			EngineHost.Output("[tapjoy] points not fetched: not connected");
			Later(() => { if (getTapPointsFailed != null) getTapPointsFailed(); });
			return;
		}
		int balance = Balance;
		EngineHost.Output("[tapjoy] balance: " + balance + " points");
		Later(() => { if (getTapPointsSucceeded != null) getTapPointsSucceeded(balance); });
	}

	public static int QueryTapPoints()
	{
		return Balance;
	}

	public static void SpendTapPoints(int points)
	{
		int balance = Balance;
		if (!connected || points < 0 || points > balance)
		{
			EngineHost.Output("[tapjoy] spending " + points + " points failed (balance " + balance + ")");
			Later(() => { if (spendTapPointsFailed != null) spendTapPointsFailed(); });
			return;
		}
		Balance = balance -= points;
		EngineHost.Output("[tapjoy] spent " + points + " points, balance " + balance);
		Later(() => { if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(balance); });
	}

	public static void AwardTapPoints(int points)
	{
		if (!connected || points < 0)
		{
			EngineHost.Output("[tapjoy] awarding " + points + " points failed");
			Later(() => { if (awardTapPointsFailed != null) awardTapPointsFailed(); });
			return;
		}
		int balance = Balance + points;
		Balance = balance;
		EngineHost.Output("[tapjoy] awarded " + points + " points, balance " + balance);
		Later(() => { if (awardTapPointsSucceeded != null) awardTapPointsSucceeded(); });
	}

	public static void ShowOffers()
	{
		if (!connected)
		{
			EngineHost.Output("[tapjoy] offer wall not shown: not connected");
			Later(() => { if (showOffersFailed != null) showOffersFailed(); });
			return;
		}
		EngineHost.Output("[tapjoy] offer wall shown (balance " + Balance + " points)");
		Later(() =>
		{
			if (viewOpened != null)
				viewOpened.Raise(offerWall);
			EngineHost.Output("[tapjoy] offer wall closed");
			if (viewClosed != null)
				viewClosed.Raise(offerWall);
		});
	}
}

/// <summary>
/// Handlers of a view event, each taking the game's TapjoyViewType. Immutable like a delegate:
/// += and -= give a new list. A handler gets the view number converted to its parameter's type.
/// </summary>
public sealed class TapjoyViewEvent
{
	readonly Delegate[] handlers;

	TapjoyViewEvent(Delegate[] handlers)
	{
		this.handlers = handlers;
	}

	public static TapjoyViewEvent operator +(TapjoyViewEvent e, Delegate handler)
	{
		List<Delegate> list = new List<Delegate>(e == null ? new Delegate[0] : e.handlers);
		if (handler != null)
			list.Add(handler);
		return new TapjoyViewEvent(list.ToArray());
	}

	public static TapjoyViewEvent operator -(TapjoyViewEvent e, Delegate handler)
	{
		List<Delegate> list = new List<Delegate>(e == null ? new Delegate[0] : e.handlers);
		int i = list.LastIndexOf(handler);
		if (i >= 0)
			list.RemoveAt(i);
		return list.Count == 0 ? null : new TapjoyViewEvent(list.ToArray());
	}

	internal void Raise(int view)
	{
		foreach (Delegate d in handlers)
		{
			ParameterInfo[] ps = d.Method.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { ps[0].ParameterType.IsEnum ? Enum.ToObject(ps[0].ParameterType, view) : Convert.ChangeType(view, ps[0].ParameterType) };
			try
			{
				d.DynamicInvoke(args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}

/// <summary>The Tapjoy event object; the game only names it.</summary>
public class TapjoyEvent
{
}
