// Stand-in for UNet's NetworkConnection: one end of a loopback TCP connection (frames of a short type id
// and a length-prefixed UTF-8 payload), or one end of the host's in-process pair (peer != null).
using System;
using System.IO;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
	public class NetworkConnection
	{
		public int connectionId;
		internal TcpClient tcp;
		internal Action<short, string> peer;
		internal bool closed;

		internal NetworkConnection(int id, TcpClient tcp)
		{
			connectionId = id;
			this.tcp = tcp;
		}

		internal bool Send(short type, string payload)
		{
			if (closed) return false;
			if (peer != null)
			{
				NetLoop.Post(() => { if (!closed) peer(type, payload); });
				return true;
			}
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(type);
			w.Write(payload);
			try { tcp.GetStream().Write(ms.GetBuffer(), 0, (int)ms.Length); return true; }
			catch (Exception) { Close(); return false; }
		}

		// Reads frames on a background thread; each runs on the main thread unless the connection closed.
		internal void Read(Action<short, string> onMessage, Action onEnd) => NetLoop.Run(() =>
		{
			try
			{
				var r = new BinaryReader(tcp.GetStream());
				for (;;)
				{
					short type = r.ReadInt16();
					string payload = r.ReadString();
					NetLoop.Post(() => { if (!closed) onMessage(type, payload); });
				}
			}
			finally { NetLoop.Post(onEnd); }
		});

		internal void Close()
		{
			closed = true;
			NetLoop.Close(tcp);
		}
	}
}
