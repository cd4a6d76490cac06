/*
 * One cell of the grid. It records its row and column, holds at most one element, and carries the
 * marks used by the controller's flood fills.
 */
using UnityEngine;

public class GridSlot : MonoBehaviour {

	public int v;
	public int h;

	[HideInInspector]
	public bool isChained;

	[HideInInspector]
	public bool isConnected;

	bool _isEmpty;
	public bool isEmpty {
		get { return _isEmpty;}
		// Empty slots have their collider off and count as unconnected, so bullets collide only
		// with occupied slots.
		set { _isEmpty = value; isConnected = !_isEmpty; circleCollider.enabled = !_isEmpty; }
	}

	public GridElement gridElement;
	public CircleCollider2D circleCollider;

	Transform t;

	void Awake() {
		t = transform;
		isEmpty = true;
	}

	public void Initialize(int v, int h) {
		this.v = v;
		this.h = h;
	}

	public void ActivateWithElement(GridElement element) {
		isEmpty = false;
		gridElement = element;
	}

	/// <summary>
	/// Destroys any current element and replaces it with a win stone bound to this slot's
	/// coordinates.
	/// </summary>
	public void CreateWinStone() {
		if(gridElement != null)
			Destroy(gridElement.gameObject);

		GameObject _gObj = Instantiate(Data.instance.winElement, Vector3.zero, Quaternion.identity) as GameObject;
		_gObj.transform.parent = t;
		_gObj.transform.localPosition = Vector3.zero;
		_gObj.transform.localScale = Vector3.one;

		WinStone _winStone = _gObj.GetComponent<WinStone>();
		_winStone.Activate(v, h);
		gridElement = _winStone;
	}

	/// <summary>
	/// Only clears the reference and the flags; the element object itself is left alone.
	/// </summary>
	public void Deactivate() {
		gridElement = null;
		isEmpty = true;
		isChained = false;
	}

	/// <summary>
	/// Needs an element, because the element plays its deactivation effect before the slot is
	/// cleared.
	/// </summary>
	public void Deactivate(kGridElementDeactivateType type) {
		gridElement.DeactivateWithType(type);
		Deactivate();
	}

	public void GenerateElement() {
		GameObject _gObj = Instantiate(Data.instance.GetRandomElementInRange(0, GameController.instance.useMemes), Vector3.zero, Quaternion.identity) as GameObject;
		_gObj.transform.parent = t;
		_gObj.transform.localPosition = Vector3.zero;
		_gObj.transform.localScale = Vector3.one;
		ActivateWithElement(_gObj.GetComponent<GridElement>());
	}

	/// <summary>
	/// Moves the element under the empty neighbor closest to the point and returns that neighbor.
	/// Returns null when no neighbor is empty. The element keeps its world position until the
	/// caller animates it.
	/// </summary>
	public GridSlot SetupNewNeighbor(GridElement element, Vector2 point) {
		GridSlot[] _emptyNeighbors = GridController.instance.GetEmptyNeighbors(v, h);

		float _minDistance = float.MaxValue;
		int _nearestIndex = -1;
		int _count = _emptyNeighbors.Length;
		for(int i = 0; i < _count; i++) {
			float distance = Vector2.Distance(point, (Vector2)_emptyNeighbors[i].transform.position);
			if(distance < _minDistance) {
				_minDistance = distance;
				_nearestIndex = i;
			}
		}

		if(_nearestIndex != -1) {
			element.transform.parent = _emptyNeighbors[_nearestIndex].transform;
			_emptyNeighbors[_nearestIndex].ActivateWithElement(element);

			return _emptyNeighbors[_nearestIndex];
		}

		return null;
	}

}
