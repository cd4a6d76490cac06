/// <summary>
/// HUD component kinds: static text as zero and reusable text as one.
/// </summary>
public enum kHUDComponentType {
  HUDComponentTypeStaticText,
  HUDComponentTypeReusableText,
}
