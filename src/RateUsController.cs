using UnityEngine;

public class RateUsController : MonoBehaviour 
{
	public string yes = "Rate now";
	public string later = "Ask me later";
	public string no = "No, thanks";
	public string url = string.Empty;
	public string title = "Rate Us";
	public string message = "Please take a moment and Rate our app.";
	
	public RateUsController()
	{
	}

    public void	DisplayRateUs()
    {
		// The native popup answers through onPopUpCallBack on this object with the button's index.
		NativePopup.Show(title, message, new string[] { yes, later, no }, gameObject.name, "onPopUpCallBack");
	}
		
	/// <summary>
	/// Must stay public and keep this name, because the popup calls it by the string given in
	/// DisplayRateUs.
	/// </summary>
	public void onPopUpCallBack(string buttonIndex)
	{
		// The index follows the button array order: 0 yes, 1 later, 2 no. Reordering the buttons
		// changes the reported decision, and other values do nothing.
		int callBackReceived 	= System.Convert.ToInt16(buttonIndex);
		
		switch(callBackReceived)
		{
			//Case of Yes
			case 0:
				ExternalsEngine.instance.OnRateUsDecisionReceived(true);
				break;
			//Case of Later
			case 1:
				ExternalsEngine.instance.OnRateUsDecisionLater();
				break;
			//Case of No
			case 2:
				ExternalsEngine.instance.OnRateUsDecisionReceived(false);
				break;
		}
	}
}
