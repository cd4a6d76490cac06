/// <summary>
/// Grid element identities numbered from zero, with Unknown last at twelve.
/// </summary>
public enum kGridElementID {
  PokerFace,
  Troll,
  FuckYeah,
  Sleepy,
  Pff,
  Pedo,
  Angry,
  Derpina,
  MeGusta,
  Lol,
  Okey,
  ForeverAlone,
  Unknown
}
