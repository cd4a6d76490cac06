/*
 * Base for timed effects held by an SSLocal; subclasses override the empty OnStack and OnDispel
 * hooks for reapplication and removal.
 */
using UnityEngine;

public class Power : MonoBehaviour {

	public kPowerID type;
	public SSLocal localPowerController;
	public float startTime;
	public float lifeTime;
	public bool isActive;
	public bool isDispelled;

	public void Initialize(SSLocal localPowerController) {
		this.localPowerController = localPowerController;
	}
	
	public virtual void OnStack() {
		
	}
	
	public virtual void OnDispel() {
		
	}
}
