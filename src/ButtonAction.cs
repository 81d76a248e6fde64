/// <summary>
/// Chat actions that scanner buttons and swipes pass to ScannerManager.OnButtonPress.
/// </summary>
public enum ButtonAction
{
    OPEN_CHAT,
    CLOSE_CHAT
}
