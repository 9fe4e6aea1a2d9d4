// Stand-in for the Unity engine (UnityEngine): Ping — a TCP connect to Engine.ServerAddress, never to the address named
// in code. Done when the server answers; like an unanswered ping, it never gets done when there's no server.
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		readonly Task<int> task;

		public Ping(string address) { string server = Engine.ServerAddress; task = Task.Run(() => Probe(server)); }

		static int Probe(string server)
		{
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out var uri)) return -1;
			var watch = Stopwatch.StartNew();
			try
			{
				using (var client = new TcpClient())
					return client.ConnectAsync(uri.Host, uri.Port).Wait(1500) ? (int)watch.ElapsedMilliseconds : -1;
			}
			catch { return -1; }
		}

		public bool isDone { get { return task.Wait(2000) && task.Result >= 0; } }
		public int time { get { return isDone ? task.Result : -1; } }
	}
}
