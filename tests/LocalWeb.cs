using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A small HTTP server on 127.0.0.1 for the game's web requests (the game sends every request to
/// Seltalio.Common.Config.webBaseAddress): it answers the paths it was given and keeps the POSTed
/// bodies. Other GETs get 404, other POSTs 200.
/// </summary>
public sealed class LocalWeb : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly ConcurrentDictionary<string, string> _answers = new ConcurrentDictionary<string, string>();
	private readonly ConcurrentDictionary<string, int> _statuses = new ConcurrentDictionary<string, int>();
	private readonly Thread _thread;

	public readonly string address;
	public readonly ConcurrentQueue<KeyValuePair<string, string>> posts = new ConcurrentQueue<KeyValuePair<string, string>>();

	public LocalWeb()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint) probe.LocalEndpoint).Port;
		probe.Stop();
		address = "http://127.0.0.1:" + port;
		_listener.Prefixes.Add(address + "/");
		_listener.Start();
		_thread = new Thread(Serve) { IsBackground = true };
		_thread.Start();
	}

	/// <summary>
	/// Answers GETs of the path (without query) with the body as JSON.
	/// </summary>
	public void Answer(string path, string body)
	{
		_answers[path] = body;
	}

	/// <summary>
	/// Answers every request of the path with this status and no body (0 takes it back).
	/// </summary>
	public void Status(string path, int status)
	{
		_statuses[path] = status;
	}

	private void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string path = context.Request.Url.AbsolutePath;
			if (context.Request.HttpMethod == "POST")
			{
				using (StreamReader reader = new StreamReader(context.Request.InputStream))
				{
					posts.Enqueue(new KeyValuePair<string, string>(path, reader.ReadToEnd()));
				}
			}
			string body = null;
			int status;
			if (_statuses.TryGetValue(path, out status) && status != 0)
			{
				context.Response.StatusCode = status;
			}
			else
			{
				context.Response.StatusCode = _answers.TryGetValue(path, out body) || context.Request.HttpMethod == "POST" ? 200 : 404;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		_listener.Close();
	}
}
