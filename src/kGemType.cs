/// <summary>
/// Ten gem kinds numbered zero to nine, with Red first and WinStone last.
/// </summary>
public enum kGemType {
  Red,
  Green,
  Blue,
  Yellow,
  Cyan,
  Purple,
  Chrome,
  Black,
  BlackShining,
  WinStone
}
