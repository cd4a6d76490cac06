/// <summary>
/// Item categories reported by IItem.itemType; ItemTypeNone is zero and the default.
/// </summary>
public enum kItemType {
  ItemTypeNone,
	ItemTypeWeapon,
	ItemTypeShield,
	ItemTypeGloves,
	ItemTypeBoots,
	ItemTypeArmor,
	ItemTypeHelm,
	ItemTypeMisc,
}
