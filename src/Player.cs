/*
 * Player character on ActiveObject: Awake marks it as the player, sets the strength modifier to 1,
 * finds a child named WeaponSlot and caches its HUDOwner. GetDamage rolls between the current
 * minimum and maximum damage stats and scales by the modifier for the attack type. UpdateStats
 * rebuilds each stat from base plus EquipmentController's equipped totals.
 */
using UnityEngine;

public class Player : ActiveObject, IPlayer
{
														// Private variables

	private Transform _weaponSlot;

	private kAttackType _attackType;
	
	private float _magicModifier;
	private float _strengthModifier;
	private float _criticalHitModifier;
	private float _blockModifier;

    private bool _isAlive;
	
														// Monobehaviour
	protected override void Awake()
	{
		base.Awake();
		
		entityType = kEntityType.EntityTypePlayer;

        strengthModifier = 1f;

		weaponSlot = transform.FindChild("WeaponSlot");

        hudOwner = GetComponent<HUDOwner>();
	}

                                    // Interface: IPlayer
	public Transform weaponSlot
	{
		set { _weaponSlot = value; }
		get { return _weaponSlot; }
	}

	public kAttackType attackType
	{
		get { return this._attackType; }
		set { this._attackType = value; }
	}
	
	public float magicModifier
	{
		set { _magicModifier = value; }
	}
	
	public float strengthModifier
	{
		set { _strengthModifier = value; }
	}
	
	public float criticalHitModifier
	{
		set { _criticalHitModifier = value; }
		get { return _criticalHitModifier; }
	}
	
	public float blockModifier
	{
		set { _blockModifier = value; }
		get { return _blockModifier; }
	}

    public bool isAlive
    {
        get { return _isAlive; }
        set { _isAlive = value; }
    }

    public float GetDamage()
    {
        switch (this.attackType)
        {
            case kAttackType.AttackTypeNone:
                return 0;
            case kAttackType.AttackTypeMelee:
                // Float Random.Range includes both ends: min 4, max 10 and modifier 1.5 give 6 to
                // 15.
                return Random.Range(this.stats[(int)kStat.StatMininumDamage], this.stats[(int)kStat.StatMaximumDamage])*_strengthModifier;
            case kAttackType.AttackTypeMagic:
                return Random.Range(this.stats[(int)kStat.StatMininumDamage], this.stats[(int)kStat.StatMaximumDamage])*_magicModifier;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Walks the stat in bands of 50 with a rate starting at 4 and falling 0.5 per band: stat 30
    /// returns 1 + (50-30)*4/100 = 1.8; stat 120 adds 50*4/100 and 100*3.5/100 to reach 6.5, then
    /// exits because the loop test fails before the in-band check runs.
    /// </summary>
    private float GetStatModifier(int stat)
    {
        float fValue = 1f;
        float valueDecreaseStep = 4f;

        int statStepValue = 50;
        int step = statStepValue;
        do
        {
            if(step > stat)
            {
                return fValue + (step - stat)*valueDecreaseStep/100;
            }

            fValue += step * valueDecreaseStep / 100;
            valueDecreaseStep -= 0.5f;
            step += statStepValue;
        } while(step < stat);

        return fValue;
    }


    public void UpdateStats()
    {
        // The stat arrays and totalEquippedStats must each hold at least this many entries.
        int statCount = System.Enum.GetNames(typeof (kStat)).Length;

        for(int i = 0; i < statCount; i++)
        {
            stats[i] = this.baseStats[i] + EquipmentController.instance.totalEquippedStats[i];
            print("stat[" + System.Enum.GetName(typeof (kStat), i) + "]: " + stats[i]);
        }
    }
                                    // Interface: IPlayer (end)
}
