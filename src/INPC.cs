/// <summary>
/// NPC contract, not derived from IEntity, exposing settable identity, rewards, steering speed and
/// attack type, with isSceneObject read-only.
/// </summary>
public interface INPC {
  kNPCID type { get; set; }
  int index { get; set; }
  int level { get; set; }
  int dropValue { get; set; }
  int experienceValue { get; set; }
  int coinValue { get; set; }
  float steerSpeed { get; set; }
  kAttackType attackType { get; set; }
  bool isSceneObject { get; }
  bool isAlive { get; set; }
}
