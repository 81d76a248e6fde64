using System;
using UnityEngine;

/// <summary>
/// One chat line. Each message gets its own Uuid, and two messages are equal when their Uuids
/// match, so a copy received over the network equals the message it was sent from.
/// </summary>
[Serializable]
public class ChatMessage
{
	public enum SenderType
	{
		FATHER,
		PLAYER,
		NOTIFICATION
	}

	[SerializeField]
	private SenderType sender;
	[SerializeField]
	private string message;
	[SerializeField]
	private string uuid;
	[SerializeField]
	private bool showOnScreen;

	public SenderType Sender { get { return sender; } }
	public string Message { get { return message; } }
	public string Uuid { get { return uuid; } }

	public ChatMessage(SenderType sender, string message, bool showOnScreen = false)
	{
		this.sender = sender;
		this.message = message;
		this.showOnScreen = showOnScreen;
		uuid = Guid.NewGuid().ToString();
	}

	public override bool Equals(object obj)
	{
		var other = obj as ChatMessage;
		return other != null && other.uuid == uuid;
	}

	public override int GetHashCode()
	{
		return uuid == null ? 0 : uuid.GetHashCode();
	}
}
