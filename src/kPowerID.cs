/// <summary>
/// Power identifiers; PowerLightFeets is the only member, with value zero.
/// </summary>
public enum kPowerID {
  PowerLightFeets,
}
