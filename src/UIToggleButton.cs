using UnityEngine;

/// <summary>
/// {"Toggle button - for pausing play game in two states"}
/// </summary>

public class UIToggleButton : MonoBehaviour
{
	public UISprite button;
	public string[] states;
	
	[HideInInspector]
	public int currentState;
	/// <summary>
	/// State count is read once at Start; changing states later needs this to be refreshed.
	/// </summary>
	int maxStates;
	
	void Start()
	{
		maxStates = states.Length;
	}

	void OnPress(bool isDown)
	{
        if (isDown)
		{
			// Disable multi touch by eating touchID
			GestureRecognizer.instance.AddTouchToIgnoreList( Mathf.Max(0, UICamera.currentTouchID) );
		}
    }
	
	public void OnClick()
	{
		currentState++;
		
		if (currentState >= maxStates) {
			currentState = 0;
		}
		
		// Cycles through states and wraps to the first after the last.
		button.spriteName = states[currentState];
	}
}
