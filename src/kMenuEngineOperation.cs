public enum kMenuEngineOperation {
  /// <summary>
  /// HideMenu is the only menu engine operation and also the zero default.
  /// </summary>
  HideMenu
}
