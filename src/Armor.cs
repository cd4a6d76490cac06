/*
 * Armor item; its Awake tags it with the armor item type.
 */
using UnityEngine;

public class Armor : Item, IArmor
{
    protected override void Awake()
    {
        base.Awake();
        
        itemType = kItemType.ItemTypeArmor;
    }
}
