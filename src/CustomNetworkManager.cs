/*
 * Extends the network manager to start or stop hosting according to role, and re-raises its
 * connection callbacks as inspector events. The controller runs a host, which is a server plus a
 * local client; any other role shuts down a running server and client. The serializable UnityEvent
 * subclasses let these events be wired up in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

[System.Serializable]
public class BooleanEvent : UnityEngine.Events.UnityEvent<bool> { }

[System.Serializable]
public class ChatMessageEvent : UnityEngine.Events.UnityEvent<ChatMessage> { }

[System.Serializable]
public class IntEvent : UnityEngine.Events.UnityEvent<int> { }

[System.Serializable]
public class NetworkMessageEvent<T> : UnityEngine.Events.UnityEvent<T, int> { }

[System.Serializable]
public class PhotoDataEvent : UnityEngine.Events.UnityEvent<PhotoData> { }

[System.Serializable]
public class ServerConnectionEvent : UnityEngine.Events.UnityEvent<int> { }

[System.Serializable]
public class StringEvent : UnityEngine.Events.UnityEvent<string> { }

public class CustomNetworkManager : NetworkManager
{
	// Static Interface ------------------------------------

	private static CustomNetworkManager instance;
	public static CustomNetworkManager Instance
	{
		get
		{
			// Found in the scene lazily on first access; Start also assigns it.
			if (instance == null)
			{
				instance = FindObjectOfType<CustomNetworkManager>();
			}
			return instance;
		}
	}

	public bool IsServer
	{
		get
		{
			return NetworkServer.active;
		}
	}

	public bool IsClient
	{
		get
		{
			// True once a client object exists, whether or not it is connected; callers pair it
			// with IsClientConnected.
			return client != null;
		}
	}

	public ServerConnectionEvent OnServerConnection;
	public ServerConnectionEvent OnClientConnection;
	public UnityEngine.Events.UnityEvent OnServerStarted;

	public string currentGuid;

	// Use this for initialization
	public void Start()
	{
		currentGuid = Guid.NewGuid().ToString();
		instance = this;

		// Raised queue size, so bursts such as photo parts are less likely to overflow the send
		// queue; set before UpdateMode starts a host, which takes the config as it is then.
		this.connectionConfig.MaxSentMessageQueueSize = 1024;
		UpdateMode();

		RoleManager.Get().RoleChangedEvent += (s, e) =>
		{
			UpdateMode();
		};
	}

	public void UpdateMode()
	{
		if (RoleManager.Get().role == GameRole.CONTROLLER)
		{
			if (!NetworkServer.active)
			{
				if (IsClient)
				{
					StopClient();
				}

				// A failure to start the host is logged and swallowed, which leaves the manager
				// without a server.
				try
				{ 
					StartHost();
				}
				catch (Exception ex)
				{
					Debug.LogError(ex);
				}

			}
		}
		else
		{
			// Acts only while a server is running, so a lone client started by discovery stays
			// connected.
			if (NetworkServer.active)
			{
				StopServer();
				StopClient();
			}
		}
	}

	public override void OnServerConnect(NetworkConnection conn)
	{
		// Spawns scene network objects before notifying listeners such as ChatManager, which sends
		// the chat history to this connection.
		NetworkServer.SpawnObjects();
		OnServerConnection.Invoke(conn.connectionId);
	}

	public override void OnClientConnect(NetworkConnection conn)
	{
		base.OnClientConnect(conn);
		NetworkServer.SpawnObjects();
		OnClientConnection.Invoke(conn.connectionId);
	}

	public override void OnStartServer()
	{
		Debug.Log("Server started");
		base.OnStartServer();
		OnServerStarted.Invoke();
	}
}
