/*
 * Creates a life bar UI object under the scene object "NPCLifebars" and keeps it over this
 * object's screen position with a coroutine. Each update maps the world position to viewport space
 * with the camera for this object's layer, then back to world space with the camera for the bar's
 * layer. A refreshRate of 0 updates every frame, otherwise every refreshRate seconds, and
 * Deactivate ends the loop at its next check.
 */
using UnityEngine;
using System.Collections;

public class LifebarOwner : MonoBehaviour
{
	public float refreshRate;
	public GameObject prefab;
	public Vector2 size;

	private bool alive;

	private UILifebar lifebar;

	private Transform t;

	private Camera worldCamera;
	private Camera nguiCamera;

	private void Awake()
	{
		t = transform;
	}

	private void Start()
	{	
		Initialize();
		Activate();
	}

	private void Initialize()
	{
		GameObject lBar = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		lBar.transform.parent = GameObject.Find("NPCLifebars").transform;

		nguiCamera = NGUITools.FindCameraForLayer(lBar.layer);
		worldCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		lifebar = lBar.GetComponent<UILifebar>();
	}

	private void Activate()
	{
		// The coroutine sets alive before its first yield, so a second Activate call while the
		// loop runs does nothing.
		if (!alive)
		{
			if (refreshRate == 0)
			{
				StartCoroutine(_UpdateLifeBarPositionEveryFrame());
			}
			else
			{
				StartCoroutine(_UpdateLifeBarPositionWithRefreshRate());
			}
		}
	}

	private void Deactivate()
	{
		alive = false;
	}

	// Update the position of the lifebar
	void UpdatePosition()
	{
		// First transform the Object world cordinate into screen cordinates
		Vector3 pos = worldCamera.WorldToViewportPoint(t.position);

		// Then transform it to lifebar cordinates
		pos = nguiCamera.ViewportToWorldPoint(pos);

		// Then assign the lifebar position to the lifebar
		lifebar.transform.position = new Vector3(pos.x, pos.y, 0);
	}

	/// <summary>
	/// Timed loop, used when refreshRate is not zero.
	/// </summary>
	IEnumerator _UpdateLifeBarPositionWithRefreshRate()
	{
		alive = true;

		while (alive)
		{
			UpdatePosition();

			yield return new WaitForSeconds(refreshRate);
		}
	}

	IEnumerator _UpdateLifeBarPositionEveryFrame()
	{
		alive = true;

		while (alive)
		{
			UpdatePosition();

			yield return new WaitForEndOfFrame();
		}
	}

}
