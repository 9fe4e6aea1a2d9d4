// Stand-in for the Unity engine (UnityEngine): yield instructions, Coroutine, AsyncOperation and WWW (real HTTP, redirected)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, waitFixed;
		internal double until;
		internal bool done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// The request goes to Engine.ServerAddress (path and query of the url kept). Engine time is simulated, so
	// the download is seen done within a frame: reading isDone/bytes/error waits for the response.
	public sealed class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<KeyValuePair<byte[], string>> task;

		public WWW(string url)
		{
			string target = Engine.Redirect(url);
			task = target == null
				? Task.FromResult(new KeyValuePair<byte[], string>(null, "Cannot connect to destination host (no Engine.ServerAddress)"))
				: Task.Run(() => Fetch(target));
		}

		static async Task<KeyValuePair<byte[], string>> Fetch(string url)
		{
			try
			{
				using (var response = await http.GetAsync(url).ConfigureAwait(false))
				{
					var data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return new KeyValuePair<byte[], string>(data, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e) { return new KeyValuePair<byte[], string>(null, e.Message); }
		}

		public bool isDone { get { return task.Wait(TimeSpan.FromSeconds(30)); } }
		public string error { get { return isDone ? task.Result.Value : null; } }
		public byte[] bytes { get { return isDone ? task.Result.Key ?? new byte[0] : new byte[0]; } }
	}
}
