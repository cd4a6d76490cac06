/**
 * Interface of an event receiver
 */
public interface ICustomEventReceiver {
  /**
   * A safe mechanism against accidental illegal subscriptions.
   */
  void CheckForIllegalCustomEvents();

  /**
   * Receive an event
   * @param {String} customEventName to receive
   */
  void ReceiveEvent(string customEventName);

  /**
   * Check if an event receiver instance is registered to receive an event
   * by event name
   * @param {String} customEventName
   * @return {bool}
   */
  bool SubscribesToEvent(string customEventName);

  /**
   * Set an event receiver instance to be registered on receivers pool
   */
  void RegisterReceiver();

  /**
   * Set an event receiver instance to be removed from receivers pool
   */
  void UnregisterReceiver();
}
