/*
 * A grid element that is never a win stone and plays a one-second exit chosen by its deactivation
 * type. Simple, DerpinaEffect and ShatterEffect swap in another element's sprite, pop to 1.2x over
 * 0.2 s and shrink to zero over 0.8 s; the first two also fade, ShatterEffect shakes. Fallen swaps
 * its sprite, drops one unit and fades, and Alone keeps its sprite, shrinks and spins three full
 * turns. Each case destroys the object five seconds after its effect ends; other types do nothing.
 */
using UnityEngine;

public class Meme : GridElement 
{
	public override bool IsWinStone()
	{
		return false;
	}
	
	public override void DeactivateWithType(kGridElementDeactivateType type)
	{
		switch(type)
		{
		case kGridElementDeactivateType.Simple:
			// The sprite is read from the element prefab held by Data for that type.
			SetElementSprite(Data.instance.GetElementOfType(kGridElementID.Okey).GetComponent<SpriteRenderer>().sprite);
			
			// The shrink starts from the pop's completion callback, so the two scalings run one
			// after the other.
			StartCoroutine(t.ScaleToThroughTime(new Vector3(1.2f, 1.2f, 1.2f), 0.2f, Easing.Linear, ()=>
			{
				StartCoroutine(t.ScaleToThroughTime(Vector3.zero, 0.8f, Easing.Linear, ()=>{}));
			}));
			
			StartCoroutine(spriteRenderer.FadeOut(1f, Easing.Linear, ()=>
			{
				Destroy(gameObject, 5f);
			}));
			break;
			
		case kGridElementDeactivateType.DerpinaEffect:
			SetElementSprite(Data.instance.GetElementOfType(kGridElementID.MeGusta).GetComponent<SpriteRenderer>().sprite);
			
			StartCoroutine(t.ScaleToThroughTime(new Vector3(1.2f, 1.2f, 1.2f), 0.2f, Easing.Linear, ()=>
			{
				StartCoroutine(t.ScaleToThroughTime(Vector3.zero, 0.8f, Easing.Linear, ()=>{}));
			}));
			
			StartCoroutine(spriteRenderer.FadeOut(1f, Easing.Linear, ()=>
			{
				Destroy(gameObject, 5f);
			}));
			break;
			
		case kGridElementDeactivateType.ShatterEffect:
			SetElementSprite(Data.instance.GetElementOfType(kGridElementID.Angry).GetComponent<SpriteRenderer>().sprite);
			
			StartCoroutine(t.ScaleToThroughTime(new Vector3(1.2f, 1.2f, 1.2f), 0.2f, Easing.Linear, ()=>
			{
				StartCoroutine(t.ScaleToThroughTime(Vector3.zero, 0.8f, Easing.Linear, ()=>{}));
			}));
			
			StartCoroutine(t.MoveByTypeShake(new Vector3(0.5f, 0.5f, 0.5f), 1f, Easing.Linear, ()=>
			{
				Destroy(gameObject, 5f);
			}));
			break;
			
		case kGridElementDeactivateType.Fallen:
			SetElementSprite(Data.instance.GetElementOfType(kGridElementID.Lol).GetComponent<SpriteRenderer>().sprite);
			
			StartCoroutine(t.LocalMoveToThroughTime(new Vector3(t.localPosition.x, t.localPosition.y-1f,t.localPosition.z), 1f, Easing.Exponential.easeOut, ()=>{}));
			StartCoroutine(spriteRenderer.FadeOut(1f, Easing.Linear, ()=>
			{
				Destroy(gameObject, 5f);
			}));
			break;
			
		case kGridElementDeactivateType.Alone:
			StartCoroutine(t.ScaleToThroughTime(new Vector3(1.2f, 1.2f, 1.2f), 0.2f, Easing.Linear, ()=>
			{
				StartCoroutine(t.ScaleToThroughTime(Vector3.zero, 0.8f, Easing.Linear, ()=>{}));
			}));
			
			StartCoroutine(t.LocalRotateAmountThroughTime(new Vector3(0,0,1080), 1f, Easing.Linear, ()=>
			{
				Destroy(gameObject, 5f);
			}));
			break;
		}
	}
}
