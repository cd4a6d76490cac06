/*
 * Plays the game music; enabling fades the MusicFX bus to full over 0.2 s and disabling fades it
 * to silence.
 */
using UnityEngine;

public class MusicController : MonoBehaviour 
{
	void Start()
	{
		MasterAudio.PlaySound("GameMusic", 1f);
	}
	
	void OnEnable()
	{
		MasterAudio.FadeBusToVolume("MusicFX", 1.0f, 0.20f);
	}
	
	void OnDisable()
	{
		MasterAudio.FadeBusToVolume("MusicFX", 0.0f, 0.20f);
	}
}
