/// <summary>
/// Extends IEntity with a read-only item type plus settable slot, quality, two attribute enums,
/// pickup flag, weight, price, level and code.
/// </summary>
public interface IItem: IEntity {
  kItemType itemType { get; }

  kEquipmentSlot equipmentSlot { get; set; }
  kItemQuality itemQuality { get; set; }
  kItemAttributeA itemAttributeA { get; set; }
  kItemAttributeB itemAttributeB { get; set; }
  bool pickable { get; set; }
  float weight { get; set; }
  float price { get; set; }
  int level { get; set; }
  string itemCode { get; set; }
}
