/// <summary>
/// Places an item can sit, none, equipped or inventory, numbered zero to two.
/// </summary>
public enum kInventoryType {
  InventoryTypeNone, // default value
  InventoryTypeEquiped,
	InventoryTypeInventory,
}
