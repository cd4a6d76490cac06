/// <summary>
/// NPC kinds for INPC.type; NPCSkeleton1H is the only member, with value zero.
/// </summary>
public enum kNPCID {
  NPCSkeleton1H,
}
