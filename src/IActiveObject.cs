/// <summary>
/// Describes an entity holding base and current stat arrays, each with get and set accessors keyed
/// by kStat, plus an SSLocal property.
/// </summary>
public interface IActiveObject: IEntity {

  // --- Active properties

  SSLocal localPowerController { get; set; }

  float[] baseStats { get; set; }
  float GetBaseStat(kStat stat);
  void SetBaseStat(kStat stat, float fValue);

  float[] stats { get; set; }
  float GetStat(kStat stat);
  void SetStat(kStat stat, float fValue);
}
