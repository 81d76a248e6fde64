// Stand-in for UNet's NetworkDiscovery over loopback UDP: a server sends broadcastData to
// 127.0.0.1:broadcastPort every broadcastInterval ms; a client listens there and gets OnReceivedBroadcast.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
	public class NetworkDiscovery : MonoBehaviour
	{
		public int broadcastPort = 47777;
		public int broadcastInterval = 1000;
		public string broadcastData = "HELLO";
		UdpClient udp;

		public bool running { get; private set; }
		public bool isServer { get; set; }
		public bool isClient { get; set; }

		/// <summary>
		/// Initialize always succeeds in this stub, and StartAsServer and StartAsClient never check
		/// that it ran or that discovery is already running, unlike UNet, whose starts return false
		/// in those cases.
		/// </summary>
		public bool Initialize() => true;

		public bool StartAsServer()
		{
			var u = Open(0);
			isServer = true;
			var data = Encoding.UTF8.GetBytes(broadcastData);
			var to = new IPEndPoint(IPAddress.Loopback, broadcastPort);
			int interval = broadcastInterval;
			NetLoop.Run(() => { for (;;) { u.Send(data, data.Length, to); Thread.Sleep(interval); } });
			return true;
		}

		public bool StartAsClient()
		{
			var u = Open(broadcastPort);
			isClient = true;
			int gen = NetLoop.gen;
			NetLoop.Run(() =>
			{
				for (;;)
				{
					var from = new IPEndPoint(IPAddress.Any, 0);
					var data = u.Receive(ref from);
					NetLoop.Post(() =>
					{
						if (udp == u && gen == NetLoop.gen) OnReceivedBroadcast(from.Address.ToString(), Encoding.UTF8.GetString(data));
					});
				}
			});
			return true;
		}

		// Loopback only; SO_REUSEADDR so two listeners on one machine may bind the same port.
		UdpClient Open(int port)
		{
			var u = new UdpClient(AddressFamily.InterNetwork);
			u.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			u.Client.Bind(new IPEndPoint(IPAddress.Loopback, port));
			NetLoop.Track(u);
			running = true;
			return udp = u;
		}

		public void StopBroadcast()
		{
			NetLoop.Close(udp);
			udp = null;
			running = isServer = isClient = false;
		}

		public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

		void OnDestroy() => StopBroadcast();
	}
}
