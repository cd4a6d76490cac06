/// <summary>
/// Ad placements numbered from one, so default(FlurryAdPosition), which is zero, matches no member.
/// </summary>
public enum FlurryAdPosition {
  Top = 1,
  Bottom,
  Fullscreen,
}
