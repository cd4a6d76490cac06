/// <summary>
/// Ways a game can end; GameEndReasonUndefined is zero, so an unset field holds it.
/// </summary>
public enum kGameEndReason{
  GameEndReasonUndefined,
  GameEndReasonLost,
  GameEndReasonWon,
  GameEndReasonDraw,
  GameEndReasonQuit
}
