// Stand-in for UNet's NetworkManager: starts the loopback server with an in-process local client
// (connection 0), or a client to networkAddress:networkPort, and raises its virtual callbacks.
namespace UnityEngine.Networking
{
	public class NetworkManager : MonoBehaviour
	{
		public static NetworkManager singleton;
		public NetworkClient client;
		public string networkAddress { get; set; } = "localhost";
		public int networkPort = 7777;
		public ConnectionConfig connectionConfig { get; } = new ConnectionConfig();

		void Awake() => singleton = this;

		public virtual NetworkClient StartHost()
		{
			NetworkServer.Listen(this, networkPort);
			OnStartServer();
			var c = client = new NetworkClient { owner = this };
			var sc = new NetworkConnection(0, null);
			var cc = c.conn = new NetworkConnection(0, null);
			sc.peer = (t, s) => { if (!cc.closed) c.Dispatch(t, s); };
			cc.peer = (t, s) => { if (!sc.closed) NetworkServer.Dispatch(sc, t, s); };
			NetworkServer.Add(sc);
			c.Connected();
			return c;
		}

		public NetworkClient StartClient()
		{
			StopClient();
			client = new NetworkClient { owner = this };
			client.Connect(networkAddress, networkPort);
			return client;
		}

		public void StopClient()
		{
			client?.Disconnect();
			client = null;
		}

		public void StopServer() => NetworkServer.Stop();

		public bool IsClientConnected() => client != null && client.isConnected;

		public virtual void OnStartServer() { }
		public virtual void OnServerConnect(NetworkConnection conn) { }
		/// <summary>
		/// Empty here, unlike UNet, whose base OnClientConnect marks the client ready and can add a
		/// player, so overrides that call base get none of that.
		/// </summary>
		public virtual void OnClientConnect(NetworkConnection conn) { }
	}
}
