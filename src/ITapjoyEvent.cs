/// <summary>
/// Success reports whether content is available, and failure passes an error string.
/// </summary>
public interface ITapjoyEvent {
  // Called when the Tapjoy event request succeeds
  void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);

  // Called when the Tapjoy event request fails
  void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
}
