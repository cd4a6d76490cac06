/// <summary>
/// Game engine operation kinds: analog input as zero and button press as one.
/// </summary>
public enum kGameEngineOperation {
  AnalogInput,
  ButtonPress
}
