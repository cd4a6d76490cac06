/// <summary>
/// Game state operations numbered zero to four, from LoadScene through UpdateSettings.
/// </summary>
public enum kGameStateOperation {
  LoadScene,
  ShowMenu,
  PauseGame,
  ResumeGame,
  UpdateSettings,
}
