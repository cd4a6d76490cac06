/*
 * Creates a minimap icon under the scene object "NPCIcons" and shows it only while this object's
 * renderer is off-screen. Once activated, Unity's OnBecameVisible and OnBecameInvisible drive it;
 * before that they only record visibility, so Activate can replay the last state. While shown, a
 * coroutine moves the icon every frame until it is hidden or deactivated.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Renderer))]
public class MinimapIconOwner : MonoBehaviour
{
	public GameObject prefab;
	public string textureName;
	public Vector2 size;

	private bool isShowing;
	private bool isVisible;
	private bool activated;

	private UIMinimapIcon minimapIcon;

	private void Awake()
	{
		isShowing = false;
		isVisible = false;
		activated = false;
	}

	private void Start()
	{
		Init();
		Activate();
	}

	public void Init()
	{
		GameObject mapIcon = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		mapIcon.transform.parent = GameObject.Find("NPCIcons").transform;		

		minimapIcon = mapIcon.GetComponent<UIMinimapIcon>();
		minimapIcon.Init(transform, size);
		minimapIcon.SetTexture(textureName);
		// The icon starts hidden until Activate applies the recorded visibility.
		minimapIcon.Hide();
	}

	public void Activate()
	{
		activated = true;

		if (isVisible)
		{
			OnBecameVisible();
		}
		else
		{
			OnBecameInvisible();
		}
	}

	public void Deactivate()
	{
		activated = false;

		minimapIcon.Hide();
	}

	void OnBecameVisible()
	{
        print("OnBecomeVisisble");

		if (activated)
		{
			// On-screen: clearing isShowing ends the update loop, and the icon is hidden.
			isShowing = false;
			minimapIcon.Hide();
		}
		else
		{
			isVisible = true;
		}
	}

	void OnBecameInvisible()
	{
        print("OnBecomeInvisible");

		if (activated)
		{
			minimapIcon.Show();

			// The flag keeps a second update loop from starting.
			if (!isShowing)
			{
				isShowing = true;
				StartCoroutine(_UpdateMinimap());
			}
		}
		else
		{
			isVisible = false;
		}
	}

	IEnumerator _UpdateMinimap()
	{
		while (isShowing && activated)
		{
			minimapIcon.SetPosition();

			yield return new WaitForEndOfFrame();
		}
	}

	void OnApplicationQuit()
	{
		// Hides the icon and stops the update loop on quit.
		Deactivate();
	}
}
