/*
 * A Meme that also stops its particles, children included, on deactivation.
 */
using UnityEngine;

public class LuckyMeme : Meme
{
	public ParticleSystem pSystem;
	
	public override void DeactivateWithType(kGridElementDeactivateType type)
	{
		base.DeactivateWithType(type);
		
		pSystem.Stop(true);
	}
}
