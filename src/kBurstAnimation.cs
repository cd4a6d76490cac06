/// <summary>
/// Two burst animation styles; BurstAnimationRandom is zero and therefore the default.
/// </summary>
public enum kBurstAnimation {
  BurstAnimationRandom,
  BurstAnimationDrop,
}
