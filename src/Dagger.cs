/*
 * Melee weapon whose Attack logs after Weapon's; the alias keeps Debug meaning Unity's logger, not
 * System.Diagnostics.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Dagger : Weapon
{
    protected override void Awake()
    {
        base.Awake();
        
        this.attackType = kAttackType.AttackTypeMelee;
    }

    public override void Attack()
    {
        base.Attack();
        
        Debug.Log("[Dagger] attack");
    }
}
