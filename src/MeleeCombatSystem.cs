/*
 * Picks a melee target, turns toward it, and counts combo hits from attack timing. GetCurrentCombo
 * runs the whole sequence: find the collider on the "RaycastSelectable" layer within attackRadius
 * that is closest to the facing direction, start a repeating Orientate invoke that slerps the yaw
 * toward it, then update currentCombo from the time since the last counted attack. With no target
 * the combo drops to 0.
 */
using UnityEngine;

public class MeleeCombatSystem : MonoBehaviour 
{
	private Transform ownTransform;

	private float attackRadius;
	private float attackSpeed;

    public float orientationQuality = 30f;
    public float orientationSpeed = 5f;

	private Vector3 target;
	private Quaternion targetRotation;
	private float orientationStep;

	private float lastAttack;

	private int maxCombo = 5;
	public float comboTimeMultiplier = 1.5f;
	private int currentCombo;

	private int targetLayer;
	public Collider currentTarget;

	private void Awake()
	{
		// A bit mask rather than a layer number, as Physics.OverlapSphere takes.
		targetLayer = 1 << LayerMask.NameToLayer("RaycastSelectable");
	}

	private void Start()
	{
		ownTransform = transform;
		
		attackRadius = 100f;
		attackSpeed = 1f;
	}

	public int GetCurrentCombo()
	{
		FindTarget();
		OrientateToTarget();

		if (currentTarget == null)
		{
			currentCombo = 0;
		}
		else
		{
			CalculateCombo();
		}

		return currentCombo;
	}

	private void FindTarget()
    {
		currentTarget = null;

        Collider[] objects = Physics.OverlapSphere(ownTransform.position, attackRadius, targetLayer); 

        if(objects.Length > 0)
        {
            target = objects[0].transform.position;
            currentTarget = objects[0];
        }

        // Starts from the first hit and keeps whichever collider has the smallest angle from
        // forward.
        for (int i = 0; i < objects.Length; i++)
        {
			if (Vector3.Angle(ownTransform.forward,
                              objects[i].transform.position - ownTransform.position)
                    < Vector3.Angle(ownTransform.forward,
                                    target - ownTransform.position))
			{
				target = objects[i].transform.position;
				currentTarget = objects[i];
			}
        }
        
        Vector3 targetDir = target - ownTransform.position;
		// Zeroing y keeps the turn to yaw only.
		targetDir.y = 0f;
        targetRotation = Quaternion.LookRotation(targetDir);
    }

    private void OrientateToTarget()
	{
		orientationStep = 0f;
		// Runs every 1/30 s by default; if already running, the reset step restarts the turn.
		if (!IsInvoking("Orientate"))
			InvokeRepeating("Orientate", 0.0f, 1/orientationQuality);
    }

	private void Orientate()
	{
		// The step grows by deltaTime × orientationSpeed per call, and once it reaches 1 the slerp
		// lands on the target and the invoke stops.
		orientationStep += Time.deltaTime * orientationSpeed;
		if (ownTransform.rotation != targetRotation)
			ownTransform.rotation = Quaternion.Slerp(ownTransform.rotation, targetRotation, orientationStep);
		if (orientationStep >= 1)
			CancelInvoke("Orientate");
	}

	private void CalculateCombo()
	{
		float deltaT = Time.time - lastAttack;
		// Example: with attackSpeed 1 and multiplier 1.5, a call 1 to 1.5 s after the last adds
		// one, and sooner or later resets to 0; the count caps at 5 and every call with a target
		// resets the timer.
		if ((deltaT >= attackSpeed) && (deltaT <= attackSpeed * comboTimeMultiplier))
			currentCombo += 1;
		else
			currentCombo = 0;
		
		if (currentCombo > maxCombo)
			currentCombo = maxCombo;
		
		lastAttack = Time.time;
	}
}
