/*
 * Pauses and resumes play by setting Unity's global time scale, which stops deltaTime and
 * WaitForSeconds while it is 0.
 */
using UnityEngine;

public class StateManager : MonoBehaviour {

	public static StateManager instance;
	
	void Awake() 
	{
		instance = this;
	}
	
	public void PauseGame()
	{
		Debug.Log("[StateManager] PauseGame: pausing game");
		Time.timeScale = 0;
	}
	
	public void ResumeGame()
	{
		Debug.Log("[StateManager] ResumeGame: resuming game");
		Time.timeScale = 1;
	}
	
	public void EndGame(kGameEndReason reason)
	{

	}
}
