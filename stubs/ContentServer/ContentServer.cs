// Stand-in for the content server the game downloads its downloadable-content XML from: a small HTTP server on this
// machine (127.0.0.1, a free port) that answers every path with the XML it holds. Point Engine.ServerAddress at Start()'s result.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class ContentServer : IDisposable
{
	HttpListener mListener;

	// What every request gets (at first the data file shipped beside the stand-ins); change it to serve other content.
	public string Xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ContentServer", "downloadableContent.xml"));

	// Starts listening and returns the base address, e.g. "http://127.0.0.1:5123".
	public string Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string address = "http://127.0.0.1:" + port;
		mListener = new HttpListener();
		mListener.Prefixes.Add(address + "/");
		mListener.Start();
		Task.Run(() => Serve(mListener));
		return address;
	}

	async Task Serve(HttpListener listener)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }  // stopped
			try
			{
				byte[] body = Encoding.UTF8.GetBytes(Xml ?? "");
				context.Response.ContentType = "application/xml; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception) { context.Response.Abort(); }
		}
	}

	public void Dispose()
	{
		if (mListener == null) return;
		mListener.Close();
		mListener = null;
	}
}
