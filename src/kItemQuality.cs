/// <summary>
/// Item quality tiers for IItem.itemQuality: none is zero, rare is one and unique is two.
/// </summary>
public enum kItemQuality {
  ItemQualityNone,
  ItemQualityRare,
  ItemQualityUnique
}
