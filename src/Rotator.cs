/*
 * Rotates this object by speed's Euler angles once per frame.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	
	public Vector3 speed;
	
	void Update () {
		
		transform.Rotate(speed);
	}
}
