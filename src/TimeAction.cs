/*
 * Pauses or resumes from a toggle: state 1 sets the time scale to zero and marks the game paused,
 * state 0 restores both.
 */
using UnityEngine;

public class TimeAction : MonoBehaviour 
{
	public UIToggleButton buttonState;
	
	public void OnClick()
	{
		switch(buttonState.currentState)
		{
		case 0:	// on
			Time.timeScale = 1.0f;
			GameController.instance.isPaused = false;
			break;
			
		case 1: // off
			// A zero time scale also freezes Time.time and WaitForSeconds timers.
			Time.timeScale = 0;
			GameController.instance.isPaused = true;
			break;
		}
	}
}
