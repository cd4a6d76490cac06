/*
 * Moves this camera toward a point offset from a target, using a coroutine that StartFollow starts
 * and StopFollow ends; only the position changes, and the rotation is left alone.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {

	public static CameraFollow instance;		
	public float distance = 10.0f;
	public float height = 5.0f;
	
	public float lookDirectionModifier = 1.0f;
	
	private bool isFollowing = false;
	private Transform target;	
	private Transform t;

	void Awake()
	{
		instance 	= this;
		t 			= transform;
	}

	public void StartFollow(Transform followTarget)
	{
		target 	= followTarget;
		
		// Calling this again while following only swaps the target, so a second coroutine never
		// starts.
		if (!isFollowing)
			StartCoroutine(_Follow());
	}
	
	public void StopFollow()
	{
		target	 	= null;
		isFollowing = false;
		StopAllCoroutines();
	}
	
	IEnumerator _Follow()
	{
		isFollowing = true;
		
		while (isFollowing)
		{			
			// Offset example: a target at the origin facing +z, with distance 10, height 5 and
			// modifier 1, gives (0, 5, -9).
			LerpToDest(new Vector3(target.position.x + target.transform.forward.x * lookDirectionModifier,
									target.position.y + height	+ target.transform.forward.y * lookDirectionModifier,
								target.position.z - distance	+ target.transform.forward.z * lookDirectionModifier));
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	void LerpToDest(Vector3 destinationPos)
	{
		if (t.position != destinationPos)
			t.position = Vector3.Slerp(t.position, destinationPos, Time.deltaTime * 3);
	}
}
