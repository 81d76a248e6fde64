// Stand-in for UNet's messages: MessageBase writes every field through JsonUtility; a NetworkMessage
// carries the connection, the type id and the payload. Also the small UNet types src/ names.
using System;
using System.Reflection;

namespace UnityEngine.Networking
{
	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	public abstract class MessageBase
	{
		public virtual string Serialize() => JsonUtility.ToJson(this);

		public virtual void Deserialize(string data)
		{
			var o = JsonUtility.FromJson(data, GetType());
			for (var t = GetType(); t != typeof(MessageBase); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(this, f.GetValue(o));
		}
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
