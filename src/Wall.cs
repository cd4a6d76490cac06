/*
 * Plays a particle burst at the height of whatever hits the wall, and can snap the wall to the
 * left or right screen edge on startup.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	
	public ParticleSystem pSystem;
	public bool reposition;
	
	private void OnCollisionEnter2D(Collision2D c2d) {
		Vector3 _pos = pSystem.transform.position;
		// Only y follows the hit object; x and z keep the particle system's own place on the wall.
		_pos.y = c2d.transform.position.y;
		pSystem.transform.position = _pos;
		pSystem.Play();
	}
	
	private void Awake() {
		if(reposition) {
			Transform tr = transform; //cache
			
			if(tr.localPosition.x > 0) { //if positive x side of parent
				Vector3 _pos = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x, 0, 0);
				tr.position = _pos;
			}
			else { //if negative x side of parent
				Vector3 _pos = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x, 0, 0);
				tr.position = _pos;
			}
		}
	
	}
	
}
