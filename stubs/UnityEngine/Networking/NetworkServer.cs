// Stand-in for UNet's NetworkServer: listens on 127.0.0.1:networkPort, runs registered handlers on the
// main thread, and sends changed SyncVars of spawned NetworkBehaviours to remote connections.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
	public sealed class NetworkServer
	{
		static TcpListener listener;
		static NetworkManager owner;
		static int nextId = 1;
		static readonly Dictionary<int, NetworkConnection> conns = new Dictionary<int, NetworkConnection>();
		static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
		// spawned object -> SyncVar field -> value last sent (JSON)
		static readonly Dictionary<NetworkBehaviour, Dictionary<string, string>> spawned =
			new Dictionary<NetworkBehaviour, Dictionary<string, string>>(ReferenceEqualityComparer.Instance);

		public static bool active { get; private set; }

		public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;

		public static bool SendToAll(short msgType, MessageBase msg)
		{
			string payload = msg.Serialize();
			bool ok = true;
			foreach (var c in conns.Values.ToList()) ok &= c.Send(msgType, payload);
			return ok;
		}

		public static bool SendToClient(int connectionId, short msgType, MessageBase msg) =>
			conns.TryGetValue(connectionId, out var c) && c.Send(msgType, msg.Serialize());

		// Gives the scene's NetworkBehaviours (active ones) their place in the sync table.
		public static bool SpawnObjects()
		{
			if (!active) return false;
			foreach (var nb in Object.FindObjectsOfType<NetworkBehaviour>())
				if (!spawned.ContainsKey(nb))
					spawned[nb] = SyncVars.Fields(nb.GetType()).ToDictionary(f => f.Name, f => SyncVars.Pack(f, nb));
			return true;
		}

		internal static bool IsSpawned(NetworkBehaviour nb) => spawned.ContainsKey(nb);

		internal static void Listen(NetworkManager manager, int port)
		{
			var l = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			NetLoop.Track(l);
			listener = l;
			owner = manager;
			active = true;
			SpawnObjects();
			NetLoop.Run(() =>
			{
				for (;;)
				{
					var tcp = l.AcceptTcpClient();
					NetLoop.Post(() =>
					{
						if (listener != l) { tcp.Dispose(); return; }
						NetLoop.Track(tcp);
						Add(new NetworkConnection(nextId++, tcp));
					});
				}
			});
		}

		// A new connection: OnServerConnect, then (remote ones) every SyncVar as last sent.
		internal static void Add(NetworkConnection c)
		{
			conns[c.connectionId] = c;
			if (c.tcp != null)
				c.Read((t, s) => Dispatch(c, t, s), () =>
				{
					if (conns.TryGetValue(c.connectionId, out var x) && x == c) conns.Remove(c.connectionId);
				});
			owner?.OnServerConnect(c);
			if (c.tcp != null)
				foreach (var o in spawned)
					if (o.Key != null)
						foreach (var v in o.Value) SyncVars.Send(c, o.Key, v.Key, v.Value, true);
		}

		internal static void Dispatch(NetworkConnection c, short type, string payload) => NetworkMessage.Dispatch(handlers, c, type, payload);

		// Each frame: SyncVars whose value changed go to remote connections (the host's client shares these objects).
		internal static void Poll()
		{
			if (!active) return;
			foreach (var o in spawned.ToList())
			{
				if (o.Key == null) { spawned.Remove(o.Key); continue; }
				foreach (var f in SyncVars.Fields(o.Key.GetType()))
				{
					string v = SyncVars.Pack(f, o.Key);
					if (o.Value[f.Name] == v) continue;
					o.Value[f.Name] = v;
					foreach (var c in conns.Values.ToList())
						if (c.tcp != null) SyncVars.Send(c, o.Key, f.Name, v, false);
				}
			}
		}

		internal static void Stop()
		{
			active = false;
			NetLoop.Close(listener);
			listener = null;
			foreach (var c in conns.Values) c.Close();
			conns.Clear();
			spawned.Clear();
			nextId = 1;
		}

		internal static void Clear()
		{
			Stop();
			handlers.Clear();
			owner = null;
		}
	}
}
