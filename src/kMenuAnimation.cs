/// <summary>
/// Menu transition styles; MenuAnimationNone is zero, so an unset value selects it.
/// </summary>
public enum kMenuAnimation {
  MenuAnimationNone,
  MenuAnimationFade,
}
