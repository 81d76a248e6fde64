/// <summary>
/// Network message ids, above UNet's own (0 to 47) and clear of DortezaMessageID and of the room
/// completion id 59.
/// </summary>
public enum CustomMessageTypes : short
{
	CHAT_MESSAGE_CMD = 100,
	CHAT_HISTORY = 101,
	SET_ROOM_PLAYER_VIDEO = 102,
	ROOM_PLAYER_VIDEO_STOPPED = 103
}
