namespace Elvafen.Int.WinnerDesign.ServiceModel;

/// <summary>
/// Event ids of the Winner bridge: the ids WinnerClient sends with SendCommand and the ids the
/// bridge's callback reports. The native library uses the same numbers.
/// </summary>
public static class WinnerComLibEventId
{
    public const int Initialized = 1;
    public const int InitializationFailed = 2;
    public const int DrawingCommand = 10;
    public const int ActivateDrawing = 11;
    public const int DrawingOpened = 20;
    public const int DrawingSaveClose = 21;
    public const int DrawingBackup = 22;
    public const int ProcessStopped = 30;
}
