/// <summary>
/// Detail levels ordered from low to high, numbered zero to two.
/// </summary>
public enum kLevelOfDetail {
  LevelOfDetailLow,
  LevelOfDetailMedium,
  LevelOfDetailHigh
}
