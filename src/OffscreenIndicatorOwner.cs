/*
 * Creates a UI offscreen indicator for this object and forwards activation to it. Init must run
 * before the other methods, because they dereference the indicator, and a GameObject named
 * NPCIcons must exist to parent it.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class OffscreenIndicatorOwner : MonoBehaviour {

	public GameObject prefab;
	public string textureName;
	public Vector2 size;
	
	private UIOffscreenIndicator offscreenIndicator;

	void Start () {
		Init();
		Activate();
	}
	
	public void Init()
	{
		GameObject obj = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		obj.transform.parent = GameObject.Find("NPCIcons").transform;
		offscreenIndicator = obj.GetComponent<UIOffscreenIndicator>();
		offscreenIndicator.Init(transform, size, textureName);
	}
	
	public bool IsActivated()
	{
		return offscreenIndicator.activated;
	}
	
	public void Activate()
	{
		offscreenIndicator.Activate();
	}
	
	public void Deactivate()
	{
		offscreenIndicator.Deactivate();
	}
}
