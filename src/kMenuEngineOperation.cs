public enum kMenuEngineOperation {
  /// <summary>
  /// HideMenu, also named DestroyMenuWithAnimation, is the only menu engine operation and also the zero default.
  /// </summary>
  HideMenu,
  DestroyMenuWithAnimation = HideMenu
}
