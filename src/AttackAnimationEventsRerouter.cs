/*
 * Forwards animation events raised on this object to the PlayerController found on its hierarchy's
 * root.
 */
using UnityEngine;

public class AttackAnimationEventsRerouter : MonoBehaviour 
{
	private PlayerController playerController;

	void Awake () 
	{
		playerController 		= transform.root.GetComponent<PlayerController>();
	}

	public void OnHit()
	{
		playerController.OnHit();
	}

	public void OnAttackFinish()
	{
		playerController.OnAttackFinish();
	}

}
