/// <summary>
/// Projectile contract holding a minimum and maximum damage and a movement speed, all settable
/// floats.
/// </summary>
public interface IProjectile {
  float minimumDamage { get; set; }
  float maximumDamage { get; set; }
  float moveSpeed { get; set; }
}
