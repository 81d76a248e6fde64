// Stand-in for UnityEngine's legacy Network (isClient: never set by UNet) and the networking pump: background socket threads post
// to a queue that Host.Frame runs on the main thread before the frame's scripts; Host.Reset closes all.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class Network
	{
		// Legacy networking, which this app doesn't start: UNet's clients never show here.
		public static bool isClient => false;
	}
}

namespace UnityEngine.Networking
{
	static class NetLoop
	{
		internal static int gen; // bumped on reset; discovery posts check it
		static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
		static readonly HashSet<IDisposable> open = new HashSet<IDisposable>();

		internal static void Post(Action a) => queue.Enqueue(a);
		internal static void Run(Action a) => new Thread(() => { try { a(); } catch { } }) { IsBackground = true }.Start();
		internal static void Track(IDisposable d) => open.Add(d);
		internal static void Close(IDisposable d)
		{
			if (d == null) return;
			open.Remove(d);
			d.Dispose();
		}

		// Runs what was queued before this frame; what handlers queue now waits for the next frame.
		internal static void Pump()
		{
			for (int n = queue.Count; n-- > 0 && queue.TryDequeue(out var a);)
				try { a(); } catch (Exception e) { Debug.LogError(e); }
			NetworkServer.Poll();
		}

		// Queued posts stay: each checks it is still current, and a stale accepted socket closes itself.
		internal static void Reset()
		{
			gen++;
			NetworkServer.Clear();
			foreach (var c in NetworkClient.all.ToArray()) c.Disconnect();
			foreach (var d in open) d.Dispose();
			open.Clear();
			NetworkManager.singleton = null;
		}
	}
}
