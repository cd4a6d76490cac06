/*
 * Keeps one pool of reusable Power instances per kPowerID and hands them to targets, instantiating
 * from GameData when a pool is empty. Pools are built in Start, so powers can be added only after
 * Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SSGlobal : MonoBehaviour {

	public static SSGlobal instance;
	
	private Transform t;
	
	public SSPowers[] powers;

	void Awake() {
		instance = this;
		t = transform;
	}

	void Start () {
		Initialize();
	}
	
	private void Initialize() {
		int cnt = System.Enum.GetNames(typeof(kPowerID)).Length;
		this.powers = new SSPowers[cnt];
		
		for (int i = 0; i < cnt; i++) {
			this.powers[i] = new SSPowers();
			powers[i].pool = new List<Power>(); 
		}
	}
	
	public void AddPowerToTarget(ActiveObject aObject, kPowerID power) {
		Power pow = null;
		if (powers[(int)power].pool.Count > 0) {
			pow = powers[(int)power].pool[0];
		} 
		
		if (pow == null) {
			GameObject powObj = (GameObject) Instantiate(GameData.instance.powers[(int)power], Vector3.zero, Quaternion.identity);
			pow = powObj.GetComponent<Power>();
			powers[(int)power].pool.Add(pow);
		} 
		
		// Index 0 is always the instance just offered: either the first pooled one or a new one
		// added to an empty pool. If the target already holds this power, it restacks its own copy
		// and the offered instance stays pooled.
		if (aObject.localPowerController.TryAddPower(pow)) {
			powers[(int)power].pool.RemoveAt(0);
		} 
	}
	
	public void AddPowerToTargetArray(ActiveObject[] targets, kPowerID power) {
		int cnt = targets.Length;
		
		for (int i = 0; i < cnt; i++) {
			AddPowerToTarget(targets[i], power);
		}
	}
	
	public void AddPowerToTargetArrayEveryFrame(ActiveObject[] targets, kPowerID power) {
		// Spaces the additions one target per frame instead of all at once.
		StartCoroutine(_AddPowerToTargetArrayWithDelay(targets, power));
	}
	
	public void RemovePowerFromTarget(Power pow) {
		// Reparented under the global object so it leaves the former target's hierarchy.
		pow.transform.parent = this.t;
		powers[(int)pow.type].pool.Add(pow);
	}
	
	IEnumerator _AddPowerToTargetArrayWithDelay(ActiveObject[] targets, kPowerID power) {
		int targetCount = targets.Length;
		
		for (int i = 0; i < targetCount; i++) {
			AddPowerToTarget(targets[i], power);
			yield return new WaitForEndOfFrame();
		}
	}
	
	public class SSPowers {
		public List<Power> pool;
	}
}
