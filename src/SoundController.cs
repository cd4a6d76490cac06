/*
 * Plays sound effects through MasterAudio in answer to nine GameEvents, and only while the
 * component is enabled. OnEnable subscribes the handlers and fades the SoundFX bus up to full
 * volume over 0.2 seconds. OnDisable removes the same handlers and fades that bus down to silence.
 */
using UnityEngine;



public class SoundController : MonoBehaviour {
	
	
	void OnEnable(){
		GameEvents.gridElementDrop += OnGridElementDrop;
		GameEvents.gridElementChain += OnGridElementChain;
		GameEvents.derpinaChain += OnDerpinaChain;
		GameEvents.rageEffect += OnRageEffect;
		GameEvents.chain += OnChain;
		GameEvents.noChain += OnNoChain;
		GameEvents.gridShift += OnGridShift;
		GameEvents.gameOver += OnGameOver;
		GameEvents.victory += OnVictory;

		MasterAudio.FadeBusToVolume("SoundFX", 1f, 0.2f); //turn sounds on
	}
	
	void OnDisable(){
		// Every handler added in OnEnable must be removed here. A missed removal would leave the
		// static event calling into this component after it is disabled or destroyed.
		GameEvents.gridElementDrop -= OnGridElementDrop;
		GameEvents.gridElementChain -= OnGridElementChain;
		GameEvents.derpinaChain -= OnDerpinaChain;
		GameEvents.rageEffect -= OnRageEffect;
		GameEvents.chain -= OnChain;
		GameEvents.noChain -= OnNoChain;
		GameEvents.gridShift -= OnGridShift;
		GameEvents.gameOver -= OnGameOver;
		GameEvents.victory -= OnVictory;
		
		MasterAudio.FadeBusToVolume("SoundFX", 0f, 0.2f); //turn sounds off
	}
	
	#region EVENT_HANDLERS
	void OnGridElementChain(GridSlot[] gridSlotArray){
	
	}
	
	void OnGridElementDrop(GridSlot[] gridSlotArray){
		MasterAudio.PlaySound("LOL1");
	}
	
	void OnDerpinaChain(GridSlot[] gridSlotArray){
		MasterAudio.PlaySound("MEGUSTA1");
	}

	void OnGridShift(){
		MasterAudio.PlaySound("GridShift");
	}


	
	void OnRageEffect(){
		MasterAudio.PlaySound("Shoot", "HitShatter");
	}	
	void OnChain() {
		MasterAudio.PlaySound("okey_mind1");
	}

	void OnNoChain(){
		MasterAudio.PlaySound("Shoot", "HitNoChain");
	}
	
	void OnGameOver(){
		MasterAudio.PlaySound("GameOver");
	}
	
	void OnVictory(){
		MasterAudio.PlaySound("VictorySound");
	}
	#endregion
}
