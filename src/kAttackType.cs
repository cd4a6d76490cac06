/// <summary>
/// Attack kinds, with AttackTypeNone as zero and therefore the default value.
/// </summary>
public enum kAttackType {
  AttackTypeNone,
  AttackTypeMelee,
  AttackTypeRange,
  AttackTypeMagic,
}
