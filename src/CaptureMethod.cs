/// <summary>
/// Lists six capture modes and declares two event-handler delegate shapes: one with no parameters
/// and one taking a CEvent.
/// </summary>
public enum CaptureMethod {
  AppCapture_Asynch,
  AppCapture_Synch,
  ReadPixels_Asynch,
  ReadPixels_Synch,
  RenderToTex_Asynch,
  RenderToTex_Synch,
}

public delegate void DataEventHandlerFunction(CEvent e);

public delegate void EventHandlerFunction();
