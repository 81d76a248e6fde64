/*
 * Keeps the chat log in step across the network. A message goes from the local client to the
 * server, which records it in OnChatMsg and relays it to every client, where it is recorded too. A
 * newly connected player receives the whole log, and a reset sends the emptied log to everyone.
 * Replacing or clearing the log sets a flag that Update turns into one OnUpdatedChatHistory per
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class ChatManager : SingletonBehaviour<ChatManager>, IEscapeRoomCore
{
	public ChatMessageEvent OnChatMessage;
	public UnityEvent OnUpdatedChatHistory;

	private List<ChatMessage> chatHistory = new List<ChatMessage>();
	public IEnumerable<ChatMessage> ChatHistory {
		get {
			return chatHistory;
		}
		set {
			// Copied first, so a value that reads the current history still sees it.
			var newHistory = new List<ChatMessage>(value);
			chatHistory.Clear();
			chatHistory.AddRange(newHistory);
			updatedChatHistory = true;
		}
	}
	/// <summary>
	/// Set whenever the log is replaced or cleared, and reset by Update, so several changes in one
	/// frame raise the event only once.
	/// </summary>
	private bool updatedChatHistory = false;

	protected override void OnInitialize()
	{
		var networkManager = CustomNetworkManager.Instance;
		networkManager.OnClientConnection.AddListener((int connectionId) =>
		{
			InitClient();
		});
		networkManager.OnServerStarted.AddListener(() =>
		{
			InitServer();
		});
		networkManager.OnServerConnection.AddListener((int connectionId) =>
		{
			SendChatHistoryToPlayer(connectionId);
		});
	}

	protected override void OnEnabling()
	{
		var networkManager = CustomNetworkManager.Instance;
		// Covers a client or server that was already running before OnInitialize added its
		// listeners.
		if (networkManager.client != null && networkManager.client.isConnected)
		{
			InitClient();
		}
		if (NetworkServer.active)
		{
			InitServer();
		}
	}

	public void OnEscapeRoomStart()
	{

	}

	public void OnEscapeRoomReset()
	{
		chatHistory.Clear();
		updatedChatHistory = true;
		if (CustomNetworkManager.Instance.IsServer)
		{
			SendChatHistoryToAll();
		}
	}

	public void OnEscapeRoomPause()
	{

	}

	public void OnEscapeRoomCompleted()
	{
		
	}

	public void OnEscapeRoomFailed()
	{
		
	}

	protected override void OnDestroying()
	{
	}

	public void SendChatMessage(string message) {
		var sender = GetSender();
		SendChatMessage(message, sender);
	}

	/// <summary>
	/// Nothing is added to the local log here: the message enters chatHistory only through
	/// OnChatMsg, first on the server and then on each client after the relay. Throws
	/// NetworkConnectionException when there is no connected client.
	/// </summary>
	public void SendChatMessage(string message, ChatMessage.SenderType sender, bool showOnScreen = false)
	{
		var m = new ChatMessage(sender, message, showOnScreen);
		var client = CustomNetworkManager.Instance.client;
		if (client != null && client.isConnected)
		{
			client.Send((short)CustomMessageTypes.CHAT_MESSAGE_CMD, new ChatMessageNetworkMessage(m));
		}
		else
		{
			throw new NetworkConnectionException("Client not connected; Cannot send chat message!");
		}
	}

	protected ChatMessage.SenderType GetSender() {
		var role = RoleManager.Get().role;
		// CONTROLLER and any other role map to FATHER.
		switch (role) {
			case GameRole.CLIENT:
				return ChatMessage.SenderType.PLAYER;
			case GameRole.CONTROLLER:
			default:
				return ChatMessage.SenderType.FATHER;
		}
	}

	private void SendChatHistoryToPlayer(int connectionId)
	{
		NetworkServer.SendToClient(connectionId, (short)CustomMessageTypes.CHAT_HISTORY, new ChatHistoryMessage(this.chatHistory));
	}

	private void SendChatHistoryToAll()
	{
		NetworkServer.SendToAll((short)CustomMessageTypes.CHAT_HISTORY, new ChatHistoryMessage(this.chatHistory));
	}

	public void InitClient()
	{
		Debug.Log("Registering Chat Manager Client Messages");
		var client = CustomNetworkManager.Instance.client;
		client.RegisterHandler((short)CustomMessageTypes.CHAT_MESSAGE_CMD, OnChatMsg);
		client.RegisterHandler((short)CustomMessageTypes.CHAT_HISTORY, OnChatHistoryMsg);
	}

	public void InitServer()
	{
		Debug.Log("Registering Chat Manager Server Messages");
		NetworkServer.RegisterHandler((short)CustomMessageTypes.CHAT_MESSAGE_CMD, OnChatMsg);
	}

	private void OnChatHistoryMsg(NetworkMessage netMsg)
	{
		var chatHistoryMessage = netMsg.ReadMessage<ChatHistoryMessage>();
		// A new list replaces the old one, so an enumeration begun earlier still sees the previous
		// entries.
		chatHistory = new List<ChatMessage>(chatHistoryMessage.chatHistory);
		updatedChatHistory = true;
	}

	public void OnChatMsg(NetworkMessage msg)
	{
		var chatMsg = msg.ReadMessage<ChatMessageNetworkMessage>();
		var chatMessage = chatMsg.chatMessage;
		// On a host, the server and client handlers share this log, so the relayed copy is skipped
		// if ChatMessage compares equal to the stored one, and OnChatMessage fires once.
		if (!chatHistory.Contains(chatMessage))
		{
			Debug.Log("Received chat message from " + chatMessage.Sender + ": \"" + chatMessage.Message + "\"");
			chatHistory.Add(chatMessage);
			OnChatMessage.Invoke(chatMessage);
			// Only the server relays; clients just record the message.
			if (CustomNetworkManager.Instance.IsServer)
			{
				NetworkServer.SendToAll((short)CustomMessageTypes.CHAT_MESSAGE_CMD, chatMsg);
			}
		}
	}

	void Update()
	{
		if (updatedChatHistory)
		{
			OnUpdatedChatHistory.Invoke();
			updatedChatHistory = false;
		}
	}
}
