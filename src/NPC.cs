/*
 * Stores non-player character data on top of ActiveObject: type, index, level, drop, experience
 * and coin values, attack type and steer speed, plus scene and alive flags. Awake marks the entity
 * as an NPC and flags it as a scene object. Nothing in this class sets isAlive, so it starts false
 * until other code assigns it.
 */
using UnityEngine;

public class NPC : ActiveObject, INPC
{
														// Private variables
	
	private kNPCID _type;
	
	private int _index;
	
	[SerializeField]
	private int _level;
	[SerializeField]
	private int _dropValue;
	[SerializeField]
	private int _experienceValue;
	[SerializeField]
	private int _coinValue;
	[SerializeField]
	private kAttackType _attackType;
	
	[SerializeField]
	private float _steerSpeed;
	
	/// <summary>
	/// Only Awake writes this, through the private setter, so each NPC reports true once Awake has
	/// run.
	/// </summary>
	private bool _isSceneObject;
    private bool _isAlive;
	
	protected override void Awake()
	{
		base.Awake();
		
		entityType = kEntityType.EntityTypeNPC;
		
        isSceneObject = true;
	}
	
	#region Interface: INPC
	public kNPCID type
	{
		set { this._type = value; }
		get { return this._type; }
	}
	
	public int index
	{
		set { this._index = value; }
		get { return this._index; }
	}
	
	public int level
	{
		set { this._level = value; }
		get { return this._level; }
	}
	
	public int dropValue
	{
		set { this._dropValue = value; }
		get { return this._dropValue; }
	}
	
	public int experienceValue
	{
		set { this._experienceValue = value; }
		get { return this._experienceValue; }
	}
	
	public int coinValue
	{
		set { this._coinValue = value; }
		get { return this._coinValue; }
	}
	
	public kAttackType attackType
	{
		set { this._attackType = value; }
		get { return this._attackType; }
	}
	
	public float steerSpeed
	{
		set { this._steerSpeed = value; }
		get { return this._steerSpeed; }
	}

    public bool isSceneObject
    {
        get { return _isSceneObject; }
        private set { _isSceneObject = value; }
    }

    public bool isAlive
    {
        get { return _isAlive; }
        set { _isAlive = value; }
    }

    #endregion // Interface: INPC
}
