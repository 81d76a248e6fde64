/*
 * Wraps one ChatMessage as a UNet message; the parameterless constructor is there for the
 * receiving side to create it before reading.
 */
using UnityEngine.Networking;

public class ChatMessageNetworkMessage : MessageBase
{
	public ChatMessage chatMessage;

	public ChatMessageNetworkMessage()
	{
	}

	public ChatMessageNetworkMessage(ChatMessage chatMessage)
	{
		this.chatMessage = chatMessage;
	}
}
