// Stand-in for the Unity engine (UnityEngine): Ping — a TCP connect to Engine.ServerAddress, never to the address named
// in code. Done when the server answers; like an unanswered ping, it never gets done when there's no server.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		readonly Task<bool> task;

		public Ping(string address) { string server = Engine.ServerAddress; task = Task.Run(() => Probe(server)); }

		static bool Probe(string server)
		{
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out var uri)) return false;
			try
			{
				using (var client = new TcpClient())
					return client.ConnectAsync(uri.Host, uri.Port).Wait(1500);
			}
			catch { return false; }
		}

		public bool isDone { get { return task.Wait(2000) && task.Result; } }
	}
}
