// Stand-in for the Unity engine (UnityEngine): yield instructions, Coroutine, AsyncOperation and WWW (real HTTP, redirected)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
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
		public float progress { get; internal set; }
	}

	// The request goes to Engine.ServerAddress (path and query of the url kept). Engine time is simulated, so
	// the download is seen done within a frame: reading isDone/bytes/text/error waits for the response.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<KeyValuePair<byte[], string>> task;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = Engine.Redirect(url);
			task = target == null
				? Task.FromResult(new KeyValuePair<byte[], string>(null, "Cannot connect to destination host (no Engine.ServerAddress)"))
				: Task.Run(() => Fetch(target, postData, headers));
		}

		static async Task<KeyValuePair<byte[], string>> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null) foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (var response = await http.SendAsync(request).ConfigureAwait(false))
					{
						var data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						return new KeyValuePair<byte[], string>(data, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
					}
				}
			}
			catch (Exception e) { return new KeyValuePair<byte[], string>(null, e.Message); }
		}

		public string url { get; }
		public bool isDone { get { return task.Wait(TimeSpan.FromSeconds(30)); } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? task.Result.Value : null; } }
		public byte[] bytes { get { return isDone ? task.Result.Key ?? new byte[0] : new byte[0]; } }
		public string text { get { using (var r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public void Dispose() { }
	}
}
