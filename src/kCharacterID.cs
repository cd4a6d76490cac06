/// <summary>
/// Character identifiers; CharacterSkeletonKing is the only member, with value zero.
/// </summary>
public enum kCharacterID {
  CharacterSkeletonKing,
}
