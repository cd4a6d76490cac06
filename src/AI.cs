using UnityEngine;

/// <summary>
/// Drives one enemy: picks idle, walk or attack on a timer and turns towards its interest target on
/// another timer.
/// </summary>
public class AI : MonoBehaviour
{
	public enum kAIMoveMode
	{
		kAIMoveModeConstantForce = 0,
		kAIMoveModeVelocity = 1,
		kAIMoveModeMovePosition = 2,
	}
	
	public enum kAIOrientationDimension
	{
		kAIOrientationDimension2D = 0,
		kAIOrientationDimension3D = 1,
	}
	
	public enum kAIStateActions
	{
		kAIStateActionIdle = 0,
		kAIStateActionWalk = 1,
		kAIStateActionAttack = 2,
		
		kAIStateActionNone = 3,
	}
	
	public enum kPOI
	{
		kPOINone = 0,
		kPOIPlayer = 1,
	}
	
	/// <summary>
	/// The three quality levels are ticks per second; they divide 1 in Start, so each must be above
	/// zero.
	/// </summary>
	public int 					AILookAtQualityLevel;
	public int 					AIMoveQualityLevel;
	public int 					AIQualityLevel;
	public kAIMoveMode 			currentMovingMode;
	public string 				walkAnimation;
	public string 				idleAnimation;
	public string[] 			attackAnimations;
	public kAIOrientationDimension 		AILookDimension;

	private Player				player;
	private GameObject			playerObject;
	private Vector3				currentDirection;
	private NPC					npcComponent;
	private float				minimumAttackDistance;
	private float				moveSpeed;
	private float				averageMoveSpeed;
	private float				steerSpeed;

	private kAIStateActions		currentState;
	private kAIStateActions		lastState;
	private Transform			interestTarget;		//Focus point of the AI (ai in-world interest)


	private void Start()
	{
		player							= ObjectFactory.instance.player;
		npcComponent					= GetComponent<NPC>();
		moveSpeed 						= npcComponent.GetStat(kStat.StatMoveSpeed);
		// Splits the speed across move ticks, e.g. speed 5 at 10 ticks per second gives 0.5 per
		// MovePosition step.
		averageMoveSpeed				= moveSpeed * (1/(float)AIMoveQualityLevel);
		minimumAttackDistance 			= 1f;
		steerSpeed						= npcComponent.steerSpeed * (1/(float)AILookAtQualityLevel);
		playerObject					= player.gameObject;
		lastState 						= kAIStateActions.kAIStateActionNone;
		// Invoked by name, so renaming AIUpdate or LookAt silently stops these timers.
		InvokeRepeating("AIUpdate", 0, 1f/(float)AIQualityLevel);
		InvokeRepeating("LookAt", 0, 1f/(float)AILookAtQualityLevel);
		interestTarget 					= playerObject.transform;
	}

	private void AIUpdate()
	{
		currentState 					= CheckState();
		// Actions only start on a state change, so the walk repeater and animation are not
		// restarted every tick.
		if(currentState == lastState) 	return;

		PerformActionForState(currentState);
		lastState 						= currentState;
	}

	private kAIStateActions CheckState()
	{
		if(!player.isAlive)
			return kAIStateActions.kAIStateActionIdle;

		// Distance is measured in full 3D, height included, against a fixed 1 unit attack range.
		if((interestTarget.position - transform.position).magnitude > minimumAttackDistance)
			return kAIStateActions.kAIStateActionWalk;
		
		return kAIStateActions.kAIStateActionAttack;
	}

	private void PerformActionForState(kAIStateActions newState)
	{
		// Cancels the repeating method named after the previous state; only the walk state has
		// one, and the enum names must match the method names exactly.
		CancelInvoke(lastState.ToString());
		// Calls the method named state plus "AnimationStart"; adding a state needs a matching
		// method or nothing plays.
		Invoke(newState.ToString() + "AnimationStart", 0);
		if(newState == kAIStateActions.kAIStateActionWalk)
			InvokeRepeating(newState.ToString(), 0, 1f/(float)AIMoveQualityLevel);
	}


	#region State actions
	
	/// <summary>
	/// The method name must equal the enum member name because it is started by string.
	/// </summary>
	private void kAIStateActionWalk()	//Walks towards the focus point of the AI
	{
		switch (currentMovingMode)
		{
			case kAIMoveMode.kAIMoveModeConstantForce:
				// Impulse is applied every move tick, so speed keeps building under this mode
				// instead of staying constant.
				rigidbody.AddForce(transform.forward * moveSpeed * 7, ForceMode.Impulse);
				break;
				
			case kAIMoveMode.kAIMoveModeMovePosition:
				rigidbody.MovePosition(transform.forward * averageMoveSpeed + transform.position);	//Fake constant force based on MovePosition
				break;
				
			case kAIMoveMode.kAIMoveModeVelocity:
				rigidbody.velocity = transform.forward * moveSpeed;									//Constant velocity
				break;
		}
	}

	private void LookAt()
	{
			Vector3 pointOfInterest;
			// In 2D mode the target is flattened to height 0, not to this enemy's height, so the
			// facing can still tilt when the enemy is not at 0.
			if(AILookDimension == kAIOrientationDimension.kAIOrientationDimension2D)
				pointOfInterest = new Vector3(interestTarget.position.x, 0, interestTarget.position.z);
			else pointOfInterest = interestTarget.position;
		
			Vector3 relative = pointOfInterest - transform.position;
			// steerSpeed is the Slerp fraction per tick, so values at or above 1 turn instantly.
			transform.forward = Vector3.Slerp(transform.forward, relative, steerSpeed);
	}

	#endregion
	
	#region Animation delegates

	void kAIStateActionIdleAnimationStart()
	{
		animation.CrossFade(idleAnimation);
	}

	void kAIStateActionWalkAnimationStart()
	{
		animation.CrossFade(walkAnimation);
	}
	
	void kAIStateActionAttackAnimationStart()
	{
		// Random.Range with ints excludes the upper bound, so every index is valid; an empty array
		// would throw here.
		int randomAnim			= Random.Range(0, attackAnimations.Length);
		animation.CrossFade(attackAnimations[randomAnim]);
	}
	
	/*
	using this events instead of scripting in the animation allows to better fit the interface.
	*/
	public void OnHit()
	{
		// Rolls raw damage between min and max, then applies the player's dodge, block and armour
		// through the damage system.
		float damageCaused 		= DamageSystem.instance.CalculateDamageReceived(Random.Range(npcComponent.GetStat(kStat.StatMininumDamage), npcComponent.GetStat(kStat.StatMaximumDamage)));
		player.SetHealth(player.GetStat(kStat.StatHealthPoints) - damageCaused);
		// Shows the damage as a negative number on the player's hud.
		player.hudOwner.SetValue(kHUDComponentType.HUDComponentTypeReusableText, -damageCaused);
	}
	
	#endregion

	#region Decentralized sub-systems for future implementation (inactive in current prototype)
	public class AINavigationSystem
	{
		public AINavigationSystem()
		{
		}
	}
	
	public class AICommunicationSystem
	{
		public AICommunicationSystem()
		{
		}
	}

	//Implemented using a proximity script and visual communication
	public class AIVisionSystem : MonoBehaviour
	{
		private Transform			player;
		private Transform 			thisTransform;
		private AIDecisionSystem	sys_Decision;
		
		public bool					lastTimeSawPlayer;
		public float				visionSystemQualityLevel = 1f;
		
		public int					obstacleLayer = 1<<8;			//view obstruction for raycast, here traveling will be blocked
		public int					POILayer = 1<<8;
		public float				visionRange = 10f;
		public float				visionFOV = 45f;				//45 degrees
		
		public AIVisionSystem(float initialisationDelay, Transform playerTransform, Transform ownTransform)
		{
			// These nested systems are not wired into the AI above.
			if(!IsInvoking("LookOut"))
				InvokeRepeating("LookOut", initialisationDelay, 1f/visionSystemQualityLevel);

			player = playerTransform;
			thisTransform = ownTransform;
		}
		
		public void ManualDependencyInjector(AIDecisionSystem decisionSYS)
		{
			sys_Decision = decisionSYS;
		}

		public Vector3[] PathToTarget(Vector3 target)
		{
			// perform a raytrace to the destination, if path is clear we can immediatelly return
			RaycastHit hitInfo;
			// Casts only up to the target distance, so a miss means a clear straight line.
			if (Physics.Raycast(thisTransform.position, target - thisTransform.position, out hitInfo, Vector3.Distance(target, thisTransform.position)))
			{
				if(hitInfo.transform.position == target)
				{
					Vector3[] path = new Vector3[1];
					path[0]	= hitInfo.point;
					return path;
				}
			}
			else 
			{
				Vector3[] path = new Vector3[1];
				path[0]	= target;
				return path;
			}

			return new Vector3[3];
		}

		//Sends a message to the decision system everytime it spots the player using a raycast (not perfect, limits AI, good enough for simple stuff)
		private void LookOut()
		{
			lastTimeSawPlayer 				= false;
			RaycastHit hitInfo;
			// Conditions run in order, so hitInfo is read only after the raycast has filled it.
			if( (Vector3.Distance(thisTransform.position, player.position)	<= visionRange) &&
					(Vector3.Angle(thisTransform.forward, player.position - thisTransform.position) < visionFOV) &&
					(Physics.Raycast(thisTransform.position, player.position - thisTransform.position, out hitInfo, Vector3.Distance(player.position, thisTransform.position)) )&&
					(hitInfo.transform.tag	== player.tag) )
			{
				sys_Decision.NewPOIDetected(kPOI.kPOIPlayer, player.position);
				lastTimeSawPlayer			= true;
			}
		}
		
		//Public function, called when needed, checks all the POIs surrounding and forward. Removed all stuff for simplicty sake, should stick to the rule: One POI at a time
		public Transform LookAround()
		{	
			Collider[] POILook = Physics.OverlapSphere(thisTransform.position, visionRange, POILayer);
			foreach(Collider POI in POILook)
				if (POI.transform == player)
					return player;
				
			return null;
		}
	}
	
	public class AIMovementSystem
	{
		private AIVisionSystem		sys_Vision;
		private AIDecisionSystem	sys_Decision;
		
		private Vector3				targetPosition;
		private Vector3[]			pathway;
		private Transform			thisTransform;
		private Transform			playerTransform;
		private bool				waypoint;
		private int					currentPathwayStep;
		private kPOI				currentPOI;
		
		private float				moveSpeed;
		private float				averageMoveSpeed;
		private float				averageChaseSpeed;
		public float 				interactableDistance = 1;					//Distance from the point to interact
		public float 				movementSystemQualityLevel = 10f;
		public float 				turnaroundSpeed = 1f;						//Speed by which the AI turns to face the player
		public float 				slowdownModifier = .6f;						//Distance from POI when it accelerates back to normal speed after slowdown
		
		public AIMovementSystem(Transform ownTransform, Transform player) //Start performing actions on the gameobject
		{
			thisTransform				= ownTransform;
			playerTransform				= player;
		}
		
		public void ManualDependencyInjector(AIDecisionSystem decisionSYS, AIVisionSystem visionSYS)
		{
			sys_Vision				= visionSYS;
			sys_Decision			= decisionSYS;
		}
		
		public void InteractWithPOI(kPOI newPOI)
		{
			//Ugly method that follows the player trough around corners and finds it upon losing sight
			if((newPOI == kPOI.kPOIPlayer)&&
				(Vector3.Distance(playerTransform.position, thisTransform.position) <= interactableDistance))
				PerformAttack();
			
			if(Vector3.Distance(targetPosition, thisTransform.position) <= interactableDistance)
				PerformActionOnPOI();
			else ApproachPOI();
		}

		private void ApproachPOI()
		{
			//============================= this is actually kind of hard to beat, will port this hack to a decentralized system in the future
			if((currentPOI == kPOI.kPOIPlayer)&&(sys_Vision.lastTimeSawPlayer))	{}
			else
			{
				pathway					= sys_Vision.PathToTarget(targetPosition);
				currentPathwayStep		= 0;
			}
		}

		private void ChasePlayer()
		{
			targetPosition 					= playerTransform.position;
			Vector3 targ 					= new Vector3(playerTransform.position.x, 0, playerTransform.position.z);
			Vector3 relative 				= targ - thisTransform.position;
			
			if(!sys_Vision.lastTimeSawPlayer)
				InteractWithPOI(currentPOI, targetPosition);
		}

		private void MoveTowardsTarget()
		{
			Vector3 next = new Vector3(pathway[currentPathwayStep].x, 0, pathway[currentPathwayStep].z);
			Vector3 relative = next - thisTransform.position;
			
			if(Vector3.Distance(next, thisTransform.position) <= interactableDistance)
			{
				if(pathway.Length > currentPathwayStep + 1)
					currentPathwayStep++;
				else
					InteractWithPOI(currentPOI, pathway[currentPathwayStep]);
			}
		}

		//Sending response to decision system (this system does no internal actions, just handles direction), decision process might have to be subject of artistic input (design foresight)
		private void PerformActionOnPOI()
		{
		}

		/*
		Action: Attacking the main player
		*/
		private void PerformAttack()
		{
		}
		
		//Send Vision a memo (selective letting-go policy)
		//Store this memo in the brain (reaction or move, based on the situation, thats why we need a brain, to store current situation)
		//Get rid of the memo
		public void InteractWithPOI(kPOI newPOI, Vector3 POIposition)
		{
			targetPosition			= POIposition;
			currentPOI				= newPOI;
			
			InteractWithPOI(newPOI);
		}

		public void EnsureVisibility()
		{
			
		}
	}
	
	/*
	Reads memo by reward and feedback system
	Choose memo based on greed function and available space
	Publish it to movement system as truth	*/		//Weighting of greed factor
	public class AIDecisionSystem
	{
		private AIMovementSystem	sys_Movement;
		private AIVisionSystem		sys_Vision;
	
		private kPOI				currentPOI;
		private Transform			player;
		private Vector3				positionOfPOI;
		
		public AIDecisionSystem(Transform playerTransform)
		{
			currentPOI							= kPOI.kPOINone;
			player 								= playerTransform;
		}
		
		public void ManualDependencyInjector(AIVisionSystem visionSYS, AIMovementSystem movementSYS)
		{
			sys_Vision							= visionSYS;
			sys_Movement						= movementSYS;
		}
		
		public void NewPOIDetected(kPOI newPOI, Vector3 POILocation)
		{
			//Sense POI: (only on better)
			if(EvaluateNewPOI(newPOI))
			{
				positionOfPOI 					= POILocation;
				POIChanged();
			}
		}
		
		
		private bool EvaluateNewPOI(kPOI newPOI)
		{
			// Higher enum values win, so kPOIPlayer replaces kPOINone and kPOINone replaces nothing.
			if(currentPOI < newPOI)
			{
				currentPOI 						= newPOI;
				return true;
			}
			return false;
		}
		
		
		private void POIChanged()
		{
			if(currentPOI == kPOI.kPOINone)
				return;
			sys_Movement.InteractWithPOI(currentPOI, positionOfPOI);
		}
	}
	#endregion
}
