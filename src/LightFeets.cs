/*
 * Applies a temporary move-speed buff: on activation it adds a bonus to the owner's move-speed
 * stat, waits lifeTime seconds, removes the same bonus, then clears its slot and returns itself to
 * SSGlobal's pool.
 */
using UnityEngine;
using System.Collections;

public class LightFeets : Power {
	
	public float increaseSpeedBy = 1f;
	
	/// <summary>
	/// Remembers the exact amount added, so removal subtracts what was added even if the base stat
	/// changed in the meantime.
	/// </summary>
	private float speedBonus;
	private ICoroutine updateCoroutine;

	void Start () {
		Activate();
	}
	
	/// <summary>
	/// Restacking restarts the timer. The bonus already added is taken off before _Update adds it
	/// again.
	/// </summary>
	public override void OnStack() {
		Reset();
	}
	
	public override void OnDispel() {
		Dispel();
	}
	
	private void Dispel() {
		this.isDispelled = true;
		updateCoroutine.Kill();
		localPowerController.aObject.stats[(int)kStat.StatMoveSpeed] -= speedBonus;
		Deactivate();
	}
	
	private void Activate() {
		this.startTime = Time.time;
		this.isDispelled = false;
		this.isActive = true;
		updateCoroutine = ICoroutine.Make(_Update());
	}

	private void Deactivate() {
		this.isActive = false;
		this.localPowerController.powers[(int)this.type] = null;
		SSGlobal.instance.RemovePowerFromTarget(this);
	}
	
	private void Reset() {
		updateCoroutine.Kill();
		localPowerController.aObject.stats[(int)kStat.StatMoveSpeed] -= speedBonus;
		Activate();
	}
	
	IEnumerator _Update() {
		// The bonus is the base stat times increaseSpeedBy; for example, base 5 and 1 give +5,
		// doubling base speed.
		speedBonus = localPowerController.aObject.GetBaseStat(kStat.StatMoveSpeed) * increaseSpeedBy;
		localPowerController.aObject.stats[(int)kStat.StatMoveSpeed] += speedBonus;

		yield return new WaitForSeconds(this.lifeTime);
		
		localPowerController.aObject.stats[(int)kStat.StatMoveSpeed] -= speedBonus;
		Deactivate();
	}
}
