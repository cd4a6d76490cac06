/// <summary>
/// An item that can Attack, with a read-only attackType; IEntity is also inherited through IItem.
/// </summary>
public interface IWeapon: IEntity, IItem {
  kAttackType attackType { get; }
  void Attack();
}
