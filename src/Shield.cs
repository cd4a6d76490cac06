/*
 * Sets itemType to shield on Awake; base for Kite, Round and Square.
 */
using UnityEngine;

public class Shield : Item, IShield
{
    protected override void Awake()
    {
        base.Awake();
        
        itemType = kItemType.ItemTypeShield;
    }
}
