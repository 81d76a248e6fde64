using UnityEngine.Networking;

/// <summary>
/// Tells a player device to play a room video, or to stop the running one when play is false.
/// </summary>
public class RoomVideoPlayMessage : MessageBase
{
	public bool play;
	public RoomVideos video;
}
