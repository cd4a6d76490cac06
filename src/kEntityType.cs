/// <summary>
/// Entity kinds reported by IEntity.entityType; EntityTypeNone is zero and the default.
/// </summary>
public enum kEntityType {
  EntityTypeNone,
  EntityTypeItem,
  EntityTypeNPC,
  EntityTypePlayer,
  EntityTypeProjectile,
}
