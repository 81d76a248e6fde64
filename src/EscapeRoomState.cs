/// <summary>
/// States of the escape room, as EscapeRoomStateMessage carries them.
/// </summary>
public enum EscapeRoomState
{
    PLAYING,
    PAUSED,
    CLEARED,
    COMPLETED,
    FAILED
}
