/// <summary>
/// Possible outcomes of an iOS dialog, numbered zero through four in declaration order.
/// </summary>
public enum IOSDialogResult {
  YES,
  NO,
  RATED,
  REMIND,
  DECLINED
}
