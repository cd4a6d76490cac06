/*
 * Runs the player's gun: it slides into place at the bottom centre of the screen, keeps a queue of
 * bullets lined up behind it, fires the front bullet toward a tapped point and 0.3 s later pulls
 * the next one forward and appends a fresh one at the back. Each seated bullet clears isReloading
 * and restarts or extends a countdown shown on the aim clock. The grid shifts down when that
 * countdown lapses and after every few fetched bullets.
 */
using UnityEngine;
using System.Collections;

public class GunController : MonoBehaviour 
{
	public Transform bulletsParent;
	public UILabel aimClock;

	int aimTime;
	
	Bullet[] bulletsPool;
	public int bulletPoolCount;
	/// <summary>
	/// Pool entries with index up to this value are shown, so a value of 2 shows indices 0 to 2;
	/// the setter walks bulletsPool, which must already exist.
	/// </summary>
	[SerializeField]int _unlockedBullets;
	public int unlockedBullets
	{
		get
		{
			return _unlockedBullets;
		}
		set
		{
			_unlockedBullets = value;
			
			for(int i = 0; i < bulletPoolCount; i++)
				if(i <= _unlockedBullets)
					bulletsPool[i].Show();
		}
	}
	
	public float bulletSpeed = 10f;
	public float stepX;

	/// <summary>
	/// Zero until the first seated bullet starts _ShootTimer; after that, each seated bullet pushes
	/// this deadline forward instead.
	/// </summary>
	float shootEndTime;
	
	bool isReloading;
	int currentFire;
	
	Bullet currentBullet;
	
	Vector3 screenPosition;
	
	Transform t;
	
	public static GunController instance; 
	
	void Awake()
	{
		instance = this;

		isReloading = true;
		
		t = transform;
		t.localScale = t.localScale * ResolutionIndependent.modifier;
	}
	
	void Start()
	{
		Vector3 goal = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2.0f, Screen.height * 0.08f, -Camera.main.transform.position.z));
		t.position = new Vector3(goal.x, -10f, goal.z);
		StartCoroutine(t.LocalMoveToThroughTime(goal, 1f, Easing.Exponential.easeOut, ()=>{}));
		
		// Taken from the goal rather than the current position, so aim directions are measured
		// from the gun's final spot even while it is still sliding in.
		screenPosition = Camera.main.WorldToScreenPoint(goal);
		
		// The pool has to be filled before GetBullet takes entry 0 and before unlockedBullets
		// walks it.
		InitializeBulletsPool();
		GetBullet();
		
		aimClock = GameObject.Find("AimClock").GetComponent<UILabel>();
		
		unlockedBullets = UpgradesController.instance.upgrade[(int)kUpgradeID.UpcomingShots];
		aimTime = UpgradesController.instance.upgrade[(int)kUpgradeID.AimTime];
	}
	
	void Update()
	{
		Vector2 diff = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - new Vector2(screenPosition.x, screenPosition.y);
		Debug.DrawRay(Camera.main.ScreenToWorldPoint(screenPosition), diff, Color.red);
	}

	public void Aim(Vector2 point)
	{
		if(isReloading || GameController.instance.isPaused || GameController.instance.gameOver)
			return;

		Vector2 direction = (point - new Vector2(screenPosition.x, screenPosition.y)).normalized;
		Fire(direction);
	}
	
	public void Fire(Vector2 direction)
	{
		isReloading = true;
		
		currentBullet.collider2D.enabled = true;
		currentBullet.Fire(direction);
		
		MasterAudio.PlaySound("Shoot","Shoot",1f);
		
		// The fired bullet leaves the front, so the pool shrinks back to bulletPoolCount entries
		// until the next seated bullet appends a replacement.
		bulletsPool = Utils.RemoveObjectFromArrayAtIndex(bulletsPool, 0);
		
		// Unparented so later moves of bulletsParent no longer carry the bullet in flight.
		currentBullet.transform.parent = null;
		currentBullet = null;
		
		StartCoroutine(gameObject.DoAfter(0.30f, ()=>{GetBullet();}));
	}
	
	public void GetBullet()
	{
		currentBullet = bulletsPool[0];
		
		currentBullet.Show();
		
		// With shiftGridEvery 3, fetches counted 1, 2, 3 and 4 shift the grid on the fourth and
		// the count restarts at 0; the fetch made in Start counts too.
		currentFire++;
		if(currentFire > GameController.instance.shiftGridEvery)
		{
			GridController.instance.ShiftDown();
			currentFire = 0;
		}
		
		StartCoroutine(currentBullet.transform.LocalMoveToThroughTime(Vector3.zero, 0.2f, Easing.Linear, ()=>
		{
			isReloading = false;
			
			var temp = Instantiate(Data.instance.bullet, Vector3.zero, Quaternion.identity) as GameObject;
			
			temp.transform.parent = bulletsParent;
			// Appended behind the last queued bullet: with bulletPoolCount 3 it sits at x =
			// -3*stepX and z = 3, with x and y scale reduced by 0.75.
			temp.transform.localPosition = new Vector3(-stepX * bulletPoolCount, 0, bulletPoolCount);

			bulletsPool = Utils.AddObjectToArray(bulletsPool, temp.GetComponent<Bullet>());
			bulletsPool[bulletPoolCount].Initialize(bulletPoolCount > _unlockedBullets);

			temp.transform.localScale = new Vector3(temp.transform.localScale.x - 0.25f*bulletPoolCount, temp.transform.localScale.y - 0.25f*bulletPoolCount, temp.transform.localScale.z);
			
			if(shootEndTime == 0f)
				StartCoroutine(_ShootTimer());
			else
				shootEndTime = Time.time + DB.GUN_SHOOT_TIMER + aimTime;
		}));
			
		for(int i = 0, l = bulletsPool.Length; i < l; i++)
		{
			// Each queued bullet steps forward by stepX and rescales to 1 - 0.25*i, so index 0
			// reaches the barrel at full size and index 2 sits at half size.
			StartCoroutine(bulletsPool[i].transform.LocalMoveToThroughTime(new Vector3(bulletsPool[i].transform.localPosition.x + stepX, 0f, i), 0.2f, Easing.Linear, ()=>{}));
			StartCoroutine(bulletsPool[i].transform.ScaleToThroughTime(new Vector3(1f - 0.25f*i, 1f - 0.25f*i, 1f), 0.2f, Easing.Linear, ()=>{}));
			
			if(i <= _unlockedBullets)
				bulletsPool[i].Show();
		}
	}
	
	private void InitializeBulletsPool()
	{
		bulletsPool = new Bullet[bulletPoolCount];
		
		for(int i = 0; i < bulletPoolCount; i++)
		{
			var temp = Instantiate(Data.instance.bullet, Vector3.zero, Quaternion.identity) as GameObject;
			 
			temp.transform.parent = bulletsParent;
			temp.transform.localPosition = new Vector3(-stepX * (i+1),0,i);
			
			bulletsPool[i] = temp.GetComponent<Bullet>();
			bulletsPool[i].Initialize(true);

			temp.transform.localScale = new Vector3(temp.transform.localScale.x - 0.25f*i, temp.transform.localScale.y - 0.25f*i, temp.transform.localScale.z);
		}
		
	}

	public void StartShootTimer()
	{
		StartCoroutine(_ShootTimer());
	}
	IEnumerator _ShootTimer()
	{
		float firstTime = 10;
		
		while(!GameController.instance.gameOver)
		{
			// The first round gets 10 extra seconds on top of the regular shoot time and the aim
			// upgrade.
			shootEndTime = Time.time + DB.GUN_SHOOT_TIMER + firstTime + aimTime;
			firstTime = 0;
			
			while(Time.time < shootEndTime && !GameController.instance.gameOver)
			{
				// Remaining whole seconds; 7 is shown as 00:07 and 12 as 00:12.
				int time = Mathf.RoundToInt(shootEndTime - Time.time); 
				aimClock.text = "00:" + (time.ToString().Length > 1 ? "" : "0") + time.ToString();

				yield return new WaitForFixedUpdate();
			}
			
			// The deadline is checked again after the pause, so a bullet seated meanwhile, which
			// moves shootEndTime forward, cancels the grid shift.
			yield return new WaitForSeconds(0.75f);
			
			if(Time.time >= shootEndTime && !GameController.instance.gameOver )
			{
				GridController.instance.ShiftDown();
			}
		}
	}
}
