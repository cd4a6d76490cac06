/// <summary>
/// Receiver targets numbered zero to three; ReceiverNone is zero and the default.
/// </summary>
public enum kReceiver {
  ReceiverNone,
  ReceiverMenuEngine,
  ReceiverGameState,
  ReceiverGameEngine,
}
