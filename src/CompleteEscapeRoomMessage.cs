using UnityEngine.Networking;

/// <summary>
/// Asks the server to complete the room; it carries no data.
/// </summary>
public class CompleteEscapeRoomMessage : MessageBase
{
}
