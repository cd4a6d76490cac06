/**
 * Settings keys
 */
public enum kSettings {
  /// <summary>
  /// Keys take values zero to four in declaration order, so inserting a key shifts the values of
  /// those after it.
  /// </summary>
  SettingsUsername,
  SettingsVolume,
  SettingsLOD,
  SettingsDifficulty,
  SettingsCurrentCharacter,
}
