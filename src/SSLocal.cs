/*
 * Holds at most one Power per kPowerID slot for the Player on the same GameObject; adding a type
 * whose slot is occupied restacks the held power and returns false.
 */
using UnityEngine;

public class SSLocal : MonoBehaviour {

	public Power[] powers;
	public ActiveObject aObject;
	
	private Transform t;

	void Awake() {
		t = transform;
		aObject = GetComponent<Player>();
		
		Initialize();
	}
	
	public bool TryAddPower(Power power) {
		if(powers[(int)power.type] == null) {
			powers[(int)power.type] = power;
			power.transform.parent = this.t;
			power.Initialize(this);
			return true;
		}
		
		powers[(int)power.type].OnStack();
		return false;
	}
	

	
	private void Initialize() {
		int cnt = System.Enum.GetNames(typeof(kPowerID)).Length;

		powers = new Power[cnt];
	}
}
