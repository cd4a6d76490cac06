/*
 * Drives one fired projectile that carries a grid element. Initialize picks the element and can
 * disguise it, and Fire launches the rigidbody. Collisions either bounce the projectile off walls
 * and other bullets, or lock it into the grid. When it locks in, the element glides into its new
 * slot, then the match, shatter, drop and game-over checks run in that order, and finally the
 * projectile object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour {

	public GridElement gridElement;

	/// <summary>
	/// The element's real sprite, saved while the element is shown with the Unknown sprite so that
	/// Show can put it back.
	/// </summary>
	Sprite initSprite;

	Vector2 currentDirection;
	Rigidbody2D r2d;

	Transform gameCameraTrans;
	/// <summary>
	/// Camera position captured in Awake. Each bounce resets the camera to it before shaking, so
	/// repeated shakes cannot leave the camera drifted.
	/// </summary>
	Vector3 cameraPosition;

	static Dictionary<string, int> gm = new Dictionary<string, int>{
		{"frankenstein", 8}
	};

	public float bulletSpeed = 10f;

	bool isShowing = true;

	public void Fire(Vector2 direction) {
		currentDirection = direction;
		// The rigidbody has to be non-kinematic for the assigned velocity to move it.
		r2d.isKinematic = false;
		r2d.velocity = currentDirection * bulletSpeed;
	}
	
	void Awake() {
		r2d = rigidbody2D;
		gameCameraTrans = Camera.main.transform;
		cameraPosition = gameCameraTrans.position;
	}

	public void Initialize (bool hideElement) {
		// A roll in 0–100 is compared with the base chance plus the Luck upgrade. For example, a
		// total of 15 makes any roll below 15 spawn a Derpina.
		float r = Random.Range(0f, 100f);

		GameObject _gObj = r < (DB.LUCK_DEFAULT_DERPINA_CHANCE + UpgradesController.instance.upgrade[(int)kUpgradeID.Luck]) ? Instantiate(Data.instance.GetElementOfType(kGridElementID.Derpina)) as GameObject : Instantiate(Data.instance.GetRandomElementInRange(0, 6)) as GameObject;

		_gObj.transform.parent = transform;
		_gObj.transform.localPosition = Vector3.zero;

		gridElement = _gObj.GetComponent<GridElement>();

		if(hideElement) {
			isShowing = false;
			initSprite = gridElement.GetComponent<SpriteRenderer>().sprite;
			Sprite hideSprite = Data.instance.GetElementOfType(kGridElementID.Unknown).GetComponent<SpriteRenderer>().sprite;
			gridElement.SetElementSprite(hideSprite);
		}
	}

	public void Show() {
		if(isShowing == false) {
			gridElement.SetElementSprite(initSprite);
			isShowing = true;
		}
	}

	void OnCollisionEnter2D(Collision2D col2d) {
		switch(col2d.collider.tag) {
			case "Slot" :
				GridSlot elementSlot = col2d.collider.GetComponent<GridSlot>();
				// Puts the element into the empty neighbor of the hit slot that is nearest the
				// contact point. The rigidbody and collider are then removed so the element stays
				// where it is placed.
				GridSlot newElementSlot = elementSlot.SetupNewNeighbor(gridElement, col2d.contacts[0].point);

				Destroy(rigidbody2D);
				Destroy(collider2D);

				StartCoroutine(gridElement.transform.LocalMoveToWithSpeed(Vector3.zero, bulletSpeed, () => {
						if(gridElement.id == kGridElementID.Derpina) {
							GridController.instance.DerpinaChain(newElementSlot.v, newElementSlot.h);
						} else if(GridController.instance.ChainReaction(newElementSlot.v, newElementSlot.h) == null) {
							int _random = Random.Range(0, 100);
							if(_random < (DB.DEFAULT_CHANCE_OF_SHATTER + UpgradesController.instance.upgrade[(int)kUpgradeID.ChanceOfShatter])) {
								// On a shatter, the slot that was hit is cleared, not the one that
								// was just filled.
								elementSlot.Deactivate(kGridElementDeactivateType.ShatterEffect);
								GameEvents.OnRageEffect();
							} else {
								GameEvents.OnNoChain();
							}

						} else {
							GameEvents.OnChain();
						}

						// Dropping runs after any clearing so that newly hanging elements fall,
						// and the game-over row is checked only after that.
						GridController.instance.DropDisconectedElements();

						if(GridController.instance.HasElementInLine(GridController.instance.finishGameAt)) {
							GameEvents.OnGameOver();
						}

						Destroy(gameObject, 1);
					}));
				break;
			case "Wall" :
				MasterAudio.PlaySound("Shoot", "HitWall");
				Bounce(col2d.contacts[0].normal);
				break;
			case "Bullet" :
				MasterAudio.PlaySound("Shoot", "HitBullet");
				Bounce(col2d.contacts[0].normal);
				break;
		}
	}

	void Bounce(Vector3 normal) {
		gameCameraTrans.position = cameraPosition;
		StartCoroutine(gameCameraTrans.LocalMoveByTypeShake(new Vector3(0.5f, 0.5f, 0.5f), 0.1f, Easing.Linear, null));

		Vector3 previousDirection = transform.TransformDirection(currentDirection);

		float offset = UpgradesController.instance.upgrade[(int)kUpgradeID.BouncePrecision];

		// Only upward-moving shots get jitter: y is nudged by up to ±BouncePrecision and clamped
		// to 0–1. For example, (0.6, 0.8) with +0.05 becomes (0.6, 0.85), and reflecting off
		// normal (1, 0) gives (-0.6, 0.85). The vector is no longer unit length, so the speed
		// changes slightly.
		if(previousDirection.y >= 0) previousDirection.y = Mathf.Clamp01(previousDirection.y + Random.Range(-offset, offset));

		currentDirection = Vector3.Reflect(previousDirection, normal);
		print("previousDirection: " + previousDirection + " current direction: " + currentDirection);
		rigidbody2D.velocity = currentDirection * bulletSpeed;

	}
}
