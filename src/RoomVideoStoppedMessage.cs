using UnityEngine.Networking;

/// <summary>
/// Reports to the server that a player device stopped its room video; it carries no data.
/// </summary>
public class RoomVideoStoppedMessage : MessageBase
{
}
