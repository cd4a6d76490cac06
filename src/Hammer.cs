/*
 * Melee weapon; Awake sets melee attack type, and Attack logs after the base Weapon log.
 */
using UnityEngine;

public class Hammer : Weapon
{
    protected override void Awake()
    {
        base.Awake();
        
        this.attackType = kAttackType.AttackTypeMelee;
    }

    public override void Attack()
    {
        base.Attack();
        
        Debug.Log("[Hammer] attack");
    }
}
