// Stand-in for UNet's NetworkClient: connects over loopback TCP to address:port (or is the host's
// in-process local client) and runs its handlers on the main thread.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
	public class NetworkClient
	{
		internal static readonly List<NetworkClient> all = new List<NetworkClient>();
		readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
		internal NetworkConnection conn;
		internal NetworkManager owner;

		public bool isConnected { get; private set; }

		public NetworkClient() => all.Add(this);

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;

		public bool Send(short msgType, MessageBase msg) => isConnected && conn.Send(msgType, msg.Serialize());

		// Connects in the background; OnClientConnect (of the owning manager) runs on the main thread once the connection is up.
		public void Connect(string address, int port)
		{
			var ip = address == "localhost" ? IPAddress.Loopback : IPAddress.Parse(address);
			var tcp = new TcpClient(AddressFamily.InterNetwork);
			NetLoop.Track(tcp);
			var c = conn = new NetworkConnection(0, tcp);
			NetLoop.Run(() =>
			{
				try { tcp.Connect(ip, port); }
				catch (SocketException)
				{
					NetLoop.Post(() => { if (!c.closed) Debug.LogWarning("Could not connect to " + address + ":" + port); });
					return;
				}
				NetLoop.Post(() => { if (!c.closed) Connected(); });
				c.Read(Dispatch, () => isConnected = false);
			});
		}

		internal void Connected()
		{
			isConnected = true;
			owner?.OnClientConnect(conn);
		}

		internal void Dispatch(short type, string payload)
		{
			if (type == SyncVars.MsgType)
			{
				if (conn.peer == null) SyncVars.Apply(payload);
			}
			else NetworkMessage.Dispatch(handlers, conn, type, payload);
		}

		internal void Disconnect()
		{
			conn?.Close();
			isConnected = false;
			all.Remove(this);
		}
	}
}
