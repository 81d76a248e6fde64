// Stand-in for UNet's messages: MessageBase writes every field through JsonUtility; a NetworkMessage
// carries the connection, the type id and the payload. Also the small UNet types src/ names.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	public abstract class MessageBase
	{
		public virtual string Serialize() => JsonUtility.ToJson(this);

		public virtual void Deserialize(string data) => JsonUtility.Overwrite(data, this);
	}

	public class NetworkMessage
	{
		public NetworkConnection conn;
		internal string payload;

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			var m = new TMsg();
			m.Deserialize(payload);
			return m;
		}

		// Runs the handler registered for type, as the server's and the clients' dispatch both do.
		internal static void Dispatch(Dictionary<short, NetworkMessageDelegate> handlers, NetworkConnection conn, short type, string payload)
		{
			if (handlers.TryGetValue(type, out var h)) h(new NetworkMessage { conn = conn, payload = payload });
			else Debug.LogError("Unknown message ID " + type + " connId:" + conn.connectionId);
		}
	}

	public class ConnectionConfig
	{
		public ushort MaxSentMessageQueueSize { get; set; } = 128;
	}

	public sealed class NetworkTransport
	{
		public static bool RemoveHost(int hostId) => true;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute
	{
		public string hook;
	}

	// [Command] methods are plain calls here.
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }
}
