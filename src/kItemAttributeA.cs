/// <summary>
/// First item attribute kind, used by IItem.itemAttributeA; ItemAttributeANone is zero.
/// </summary>
public enum kItemAttributeA {
  ItemAttributeANone,
  ItemAttributeABurning,
  ItemAttributeAElectric,
  ItemAttributeAFrozen,
}
