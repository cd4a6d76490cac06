/*
 * Drives the player's movement and melee combo from input calls and animation events. State
 * changes go through the currentPlayerState setter, which mirrors the state into the animator and
 * starts the move coroutine. That coroutine runs only while the state stays Move. Attack advances
 * the combo when pressed inside a window of the current clip, and OnAttackFinish returns to idle
 * and clears the combo flags. Touching an Item trigger tries to pick it up.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

	public enum kPlayerState
	{
		PlayerStateIdle = 0,
		PlayerStateMove = 1,
		PlayerStateAttack = 2
	}
	
	public static PlayerController instance;
	
	public string animatorCurrentComboMove = "CurrentComboMove";
	public string animatorCurrentPlayerState = "CurrentPlayerState";
	
	public AnimationClip[] attackAnimations;
	public float[] comboEnterTime;
	public float[] comboExitTime;
	
	private int currentComboMoveID;
	private int currentPlayerStateID;
	private kPlayerState _currentPlayerState;
	
	private bool didNextCombo;
	private bool didComboFailed;
	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 lookDirection = Vector3.zero;
	
	private int maxComboCount;
	/// <summary>
	/// Index into attackAnimations and the combo time arrays; the animator receives it plus one, so
	/// 0 there means no combo move.
	/// </summary>
	private int currentComboMove;
	private float attackStartTime;
	
	private float comboDetectInterval1;
	private float comboDetectInterval2;
	
	private CharacterController characterController;
	private MeleeCombatSystem meleeCombatSystem;
	private Weapon weapon;
	private Player player;
	private Animator animator;
	private Transform t;
	
	private kPlayerState currentPlayerState {
		get {
			return _currentPlayerState;
		}
		set {
			switch (value) {
				case kPlayerState.PlayerStateIdle:
					this._currentPlayerState = value;
					break;
				case kPlayerState.PlayerStateMove:
					if (_currentPlayerState != value) {
						
						_currentPlayerState = value;
						// Started only on a change into Move, so repeated Move calls do not stack
						// coroutines.
						StartCoroutine(_Move());
					}
					break;
				case kPlayerState.PlayerStateAttack:
					if (_currentPlayerState != value) {
						_currentPlayerState = value;
					}
					break;
			}
			// Written on every assignment, even when the state did not change.
			animator.SetInteger(animatorCurrentPlayerState, (int)_currentPlayerState);
		}
	}

	void Awake() 
	{
		instance = this;
		t = transform;
		characterController = GetComponent<CharacterController>();
		meleeCombatSystem = GetComponent<MeleeCombatSystem>();
		player = GetComponent<Player>();
		animator = GetComponent<Animator>();
		weapon = GetComponentInChildren<Weapon>();
		
		currentPlayerState = kPlayerState.PlayerStateIdle;
	}
	
	void Start() {
		player.isAlive = true;
		player.attackType = weapon.attackType;
		
		CameraFollow.instance.StartFollow(player.transform);
		
		maxComboCount = attackAnimations.Length;
		
		currentComboMoveID = Animator.StringToHash("CurrentComboMove");
		currentPlayerStateID = Animator.StringToHash("CurrentPlayerState");
	}

	void Update () {
	}
	
	public void Move(Vector3 input) {
		print("Move: " + input);
		moveDirection = new Vector3(input.x, 0f, input.y);

		this.currentPlayerState = kPlayerState.PlayerStateMove;
		
		if (input.z == 0) {
			this.currentPlayerState = kPlayerState.PlayerStateIdle;
		}
	}
	
	public void CalculateMoveAnimationSpeed()
	{
		
	}
	
	public void Attack()
	{
		if (didComboFailed) {
			return;
		}
	
		if (this.currentPlayerState == kPlayerState.PlayerStateAttack) {
			float animLen = attackAnimations[currentComboMove].length;
			// The window opens at comboEnterTime as a fraction of the clip and closes at the
			// clip's end: with length 1, fraction 0.6 and start 10, a press between 10.6 and 11.0
			// chains.
			float attackEnter = attackStartTime + animLen * comboEnterTime[currentComboMove];
			float attackExit = attackStartTime + animLen;
			print("animLen: " + animLen + " Time: " + attackStartTime + " / " + Time.time + " enter: " + attackEnter + " exit: " + attackExit);
			if( Time.time > attackEnter && Time.time < attackExit )
			{
				attackStartTime		= Time.time;
				// Wraps to the first move after the last; with 3 clips, move 2 goes to 0.
				currentComboMove	= (currentComboMove >= maxComboCount-1) ? 0 : currentComboMove+1;
				animator.SetInteger(animatorCurrentComboMove, currentComboMove+1);
			} else {
				// A press outside the window blocks further attacks until OnAttackFinish clears
				// the flag.
				didComboFailed = true;
			}
		} else {
			attackStartTime = Time.time;
			currentComboMove = 0;
			animator.SetInteger(animatorCurrentComboMove, currentComboMove+1);
			this.currentPlayerState = kPlayerState.PlayerStateAttack;
			didNextCombo = true;
		}
	}
	
	public void OnHit()
	{
	}
	
	public void OnAttackFinish()
	{
		Debug.Log("Attack animation finished");
		if( didNextCombo || didComboFailed )
		{
			currentPlayerState = kPlayerState.PlayerStateIdle;
			currentComboMove = 0;
			animator.SetInteger(animatorCurrentComboMove, currentComboMove);
		}
		
		didNextCombo = false;
		didComboFailed = false;
	}
	
	IEnumerator _Move()
	{
		while( currentPlayerState == kPlayerState.PlayerStateMove )
		{
			characterController.Move(this.moveDirection * player.GetStat(kStat.StatMoveSpeed) * Time.deltaTime);
			
			Quaternion lookAt = Quaternion.LookRotation(this.moveDirection);
			t.localRotation = Quaternion.Euler(t.eulerAngles.x, lookAt.eulerAngles.y, t.eulerAngles.z);
			
			// Moves at most once per frame; the loop ends on the frame after the state leaves
			// Move.
			yield return new WaitForEndOfFrame();
		}
	}
	
	void OnTriggerEnter(Collider targetCollider) {
		Debug.Log("target collider: " + targetCollider);
		if (targetCollider.tag == "Enemy") {
		} else if (targetCollider.tag == "Item") {
			Item item = targetCollider.GetComponent<Item>();
			
			// Equipment is tried first, then the inventory; the pickup is destroyed only if one of
			// them accepted it, otherwise it stays in the world.
			if (!InventorySystem.TryAddItemToEquipment(item.itemCode)) {
				if (InventorySystem.TryAddItemToInventory(item.itemCode)) {
					Destroy(item.gameObject);
				} else {
				}
			} else {
				Destroy(item.gameObject);
			}
		} else if (targetCollider.tag == "Gold") {
		}
	}
}
