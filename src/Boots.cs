/*
 * Boots item; its Awake tags it with the boots item type.
 */
using UnityEngine;

public class Boots : Item, IBoots
{
    protected override void Awake()
    {
        base.Awake();
        
        itemType = kItemType.ItemTypeBoots;
    }
}
