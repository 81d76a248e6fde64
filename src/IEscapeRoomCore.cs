/// <summary>
/// Receives the room's state changes, which EscapeRoomManager broadcasts by these method names.
/// </summary>
public interface IEscapeRoomCore
{
    void OnEscapeRoomStart();
    void OnEscapeRoomReset();
    void OnEscapeRoomPause();
    void OnEscapeRoomCompleted();
    void OnEscapeRoomFailed();
}
