/*
 * Adds item data to ActiveObject: an item type fixed by each subclass, inspector-serialized slot,
 * quality, two attribute enums, pickable flag, weight, price and level, plus an unserialized item
 * code. Awake marks the entity as an item; subclasses such as Shield or Weapon call base.Awake
 * first and then set itemType, so the entity type is always in place before the item type.
 */
using UnityEngine;

public class Item : ActiveObject, IItem
{
														// Private variables
	private kItemType _itemType;
	
	[SerializeField]
	private kEquipmentSlot _equipmentSlot;
	[SerializeField]
	private kItemQuality _itemQuality;
	[SerializeField]
	private kItemAttributeA _itemAttributeA;
	[SerializeField]
	private kItemAttributeB _itemAttributeB;
	[SerializeField]
	private bool _pickable;
	[SerializeField]
	private float _weight;
	[SerializeField]
	private float _price;
	[SerializeField]
	private int _level;
	
	/// <summary>
	/// Without SerializeField this is not saved with the scene or prefab and stays null until code
	/// assigns it.
	/// </summary>
	private string _itemCode;

														// Constructors
    
    protected override void Awake()
    {
        base.Awake();
        
        entityType = kEntityType.EntityTypeItem;
    }
    
														// Public methods

                                    // Interface: IItem
	public kItemType itemType
	{
		get { return _itemType; }
		// Only subclasses can choose the item type, so a plain Item keeps the enum's default
		// value.
		protected set { _itemType = value; }
	}
	public kEquipmentSlot equipmentSlot
	{
		get { return _equipmentSlot; }
		set { _equipmentSlot = value; }
	}
	public kItemQuality itemQuality
	{
		get { return _itemQuality; }
		set { _itemQuality = value; }
	}
	public kItemAttributeA itemAttributeA
	{
		get { return _itemAttributeA; }
		set { _itemAttributeA = value; }
	}
	public kItemAttributeB itemAttributeB
	{
		get { return _itemAttributeB; }
		set { _itemAttributeB = value; }
	}
	public bool pickable
	{
		get { return _pickable; }
		set { _pickable = value; }
	}
	public float weight
	{
		get { return _weight; }
		set { _weight = value; }
	}
	public float price
	{
		get { return _price; }
		set { _price = value; }
	}
	public int level
	{
		get { return _level; }
		set { _level = value; }
	}
	public string itemCode
	{
		get { return _itemCode; }
		set { _itemCode = value; }
	}
                                    // Interface: IItem (end)
}
