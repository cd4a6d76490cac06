/*
 * Holds two per-stat float arrays, base stats and current stats, indexed by casting a kStat to
 * int, plus an SSLocal component looked up in Awake. All health changes made through SetHealth are
 * checked, and an object whose health drops to zero or below is reported to ObjectFactory.
 */
using UnityEngine;

public class ActiveObject : Entity, IActiveObject
{
														// Private variables
	private SSLocal _localPowerController;
														// Public variables
	public HUDOwner hudOwner;
	
	[SerializeField]
	private float[] _baseStats=new float[System.Enum.GetNames(typeof(kStat)).Length];
    [SerializeField]
	private float[] _stats=new float[System.Enum.GetNames(typeof(kStat)).Length];
	
	protected override void Awake()
	{
		base.Awake();
		
		// GetComponent leaves this null when no SSLocal is attached to the same GameObject.
		localPowerController = GetComponent<SSLocal>();
	}

                                    // Interface: IActiveObject
	public SSLocal localPowerController
	{
		get { return _localPowerController; }
		set { _localPowerController = value; }
	}
	
	public float GetBaseStat (kStat stat) { return _baseStats[(int)stat]; }
	public void SetBaseStat (kStat stat, float fValue) { _baseStats[(int)stat] = fValue; }
	public float[] baseStats
	{
		get { return _baseStats; }
		set { _baseStats = value; }
	}
	public float GetStat (kStat stat) { return _stats[(int)stat]; }
	public void SetStat (kStat stat, float fValue) { _stats[(int)stat] = fValue; }
	public void SetHealth (float fValue)
	{
		_stats[(int)kStat.StatHealthPoints] = fValue;
        // The stored value is not clamped, so a result such as -3 is kept and reported.
        if(_stats[(int)kStat.StatHealthPoints] <= 0f)
        {
            ObjectFactory.instance.ActiveObjectDestroyed(this);
        }
	}
	public float[] stats
	{
		get { return _stats; }
		set { _stats = value; }
	}
                                    // Interface: IActiveObject (end)
}
