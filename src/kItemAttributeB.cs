/// <summary>
/// Second item attribute kind, used by IItem.itemAttributeB; ItemAttributeBNone is zero and the
/// others run one to eight.
/// </summary>
public enum kItemAttributeB {
  ItemAttributeBNone,
  ItemAttributeBOfFox,
  ItemAttributeBOfBear,
  ItemAttributeBOfSoul,
  ItemAttributeBOfBlood,
  ItemAttributeBOfFools,
  ItemAttributeBOfWeak,
  ItemAttributeBOfLuck,
  ItemAttributeBOfHeavens
}
