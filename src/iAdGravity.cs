/// <summary>
/// Banner placement for iAd, with TOP as zero and the default and BOTTOM as one.
/// </summary>
public enum iAdGravity {
  TOP     = 0,
  BOTTOM  = 1
}
