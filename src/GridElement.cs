/*
 * Base component for a grid piece. It holds the piece's kind id and sprite renderer, lets the
 * sprite be swapped or masked with the Unknown sprite, and has virtual hooks that do nothing here.
 */
using UnityEngine;

public class GridElement : MonoBehaviour {

	public kGridElementID id;

	protected SpriteRenderer spriteRenderer;
	protected Transform t;

	public float scoreModifier = 1f;

	void Awake() {
		t = transform;
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public virtual bool IsWinStone() {
		return false;
	}

	public virtual void DeactivateWithType(kGridElementDeactivateType type) {}

	public void SetElementSprite(Sprite sprite) {
		spriteRenderer.sprite = sprite;
	}

	public void Hide() {
		Sprite _hideSprite = Data.instance.GetElementOfType(kGridElementID.Unknown).GetComponent<SpriteRenderer>().sprite;
		SetElementSprite(_hideSprite);
	}
}
