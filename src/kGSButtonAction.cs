/// <summary>
/// Button actions; Attack is the only member, with value zero.
/// </summary>
public enum kGSButtonAction {
  Attack,
}
