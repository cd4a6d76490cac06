/*
 * Helm item; its Awake tags it with the helm item type.
 */
using UnityEngine;

public class Helm : Item, IHelm
{
    protected override void Awake()
    {
        base.Awake();
        
        itemType = kItemType.ItemTypeHelm;
    }
}
