/*
 * Gloves item; its Awake tags it with the gloves item type.
 */
using UnityEngine;

public class Gloves : Item, IGloves
{
    protected override void Awake()
    {
        base.Awake();
        
        itemType = kItemType.ItemTypeGloves;
    }
}
