/// <summary>
/// Equipment slots used by IItem.equipmentSlot, with EquipmentSlotNone as zero and the default.
/// </summary>
public enum kEquipmentSlot {
  EquipmentSlotNone,
  EquipmentSlotHelm,
  EquipmentSlotArmor,
  EquipmentSlotGloves,
  EquipmentSlotBoots,
  EquipmentSlotWeapon,
  EquipmentSlotShield
}
