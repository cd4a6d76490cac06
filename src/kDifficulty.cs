/// <summary>
/// Three difficulty levels ordered from easiest to hardest, numbered zero to two.
/// </summary>
public enum kDifficulty {
  DifficultyEasy,
  DifficultyNormal,
  DifficultyHard
}
