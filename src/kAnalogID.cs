/// <summary>
/// Identifies three analog inputs, with Analog1 as zero and the default value.
/// </summary>
public enum kAnalogID {
  Analog1,
  Analog2,
  Analog3
}
