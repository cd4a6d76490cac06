/// <summary>
/// Tapjoy view kinds with explicit values zero to three, so the numbers stay fixed if members are
/// reordered.
/// </summary>
public enum TapjoyViewType {
  OFFERWALL             = 0,
  FULL_SCREEN_AD        = 1,
  DAILY_REWARD_AD       = 2,
  VIDEO_AD              = 3
}
