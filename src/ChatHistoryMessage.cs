/*
 * A network message carrying a whole chat history as one list of ChatMessage entries.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

public class ChatHistoryMessage : MessageBase
{
	public List<ChatMessage> chatHistory;

	public ChatHistoryMessage()
	{
	}

	public ChatHistoryMessage(List<ChatMessage> chatHistory)
	{
		this.chatHistory = chatHistory;
	}
}
