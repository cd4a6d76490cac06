/*
 * Banner sizes whose pixel dimensions are kept as Description attribute strings, readable through
 * reflection rather than from the enum value.
 */
using System.ComponentModel;

public enum TapjoyDisplayAdSize {
  [Description("320x50")] SIZE_320X50,
  [Description("640x100")] SIZE_640X100,
  [Description("768x90")] SIZE_768X90
}
