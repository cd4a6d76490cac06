/// <summary>
/// Ways a grid element can be deactivated, with Simple as zero and the default.
/// </summary>
public enum kGridElementDeactivateType {
  Simple,
  Fallen,
  DerpinaEffect,
  ShatterEffect,
  Alone,
}
