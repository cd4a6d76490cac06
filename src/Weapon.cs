/*
 * Base for weapon items: Awake sets the weapon item type, Activate and Deactivate toggle the
 * component, and subclasses extend the virtual Attack. Damage is applied on trigger contact: a
 * parented weapon touching a collider whose root is tagged Enemy stores that root's NPC, then
 * DoDamage passes the player's rolled damage and the target's armor, rounded to an int, to
 * DamageSystem, subtracts the result from the target's health and shows the negative amount on the
 * target's HUD.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Weapon : Item, IWeapon
{
    private NPC currentTarget;

    private kAttackType _attackType;

    protected override void Awake()
    {
        base.Awake();
        itemType = kItemType.ItemTypeWeapon;
    }

                                    // Interface: IWeapon
    public kAttackType attackType
    {
        get { return this._attackType; }
        protected set { this._attackType = value; }
    }

    public virtual void Activate()
    {
        this.enabled = true;
    }

    public virtual void Deactivate()
    {
        this.enabled = false;
    }

    public virtual void Attack()
    {
        Debug.Log("[Weapon] Attack");
    }
                                    // Interface: IWeapon (end)

    private void OnTriggerEnter(Collider targetCollider)
    {
        // A weapon with no parent transform deals no damage.
        if(transform.parent == null)
        {
            return;
        }

        if(targetCollider.transform.root.tag == "Enemy")
        {
            currentTarget = targetCollider.transform.root.GetComponent<NPC>();

            DoDamage();
        }
    }

    public void DoDamage()
    {
        // Stays false when the Enemy root has no NPC component, since GetComponent then returns
        // null.
        if(currentTarget)
        {
            float dmg = DamageSystem.instance.CalculateDamageCaused(ObjectFactory.instance.player.GetDamage(),
                    Mathf.RoundToInt(currentTarget.GetStat(kStat.StatArmor)));

            Debug.Log("dmg: " + dmg + " health: " + currentTarget.GetStat(kStat.StatHealthPoints));
            currentTarget.SetHealth(currentTarget.GetStat(kStat.StatHealthPoints) - dmg);

            Debug.Log("dmg: " + dmg + " health: " + currentTarget.GetStat(kStat.StatHealthPoints));

            currentTarget.hudOwner.SetValue(kHUDComponentType.HUDComponentTypeReusableText, -dmg);
        }
    }
}
