/// <summary>
/// Which video RoomVideoPlayMessage tells a player device to play.
/// </summary>
public enum RoomVideos
{
	INTRO,
	OUTRO
}
