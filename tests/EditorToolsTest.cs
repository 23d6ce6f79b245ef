using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using DorteVan.data;
using Seltalio.Common;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class EditorToolsTest
{
	/// <summary>
	/// Serves one body for every request on 127.0.0.1 and records the requested paths.
	/// </summary>
	sealed class SheetServer : System.IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		public readonly List<string> requests = new List<string>();
		public string address;

		public SheetServer(int status, string body)
		{
			for (int port = 18500; ; port++)
			{
				try
				{
					address = "http://127.0.0.1:" + port + "/";
					_listener.Prefixes.Clear();
					_listener.Prefixes.Add(address);
					_listener.Start();
					break;
				}
				catch (HttpListenerException) when (port < 18600)
				{
				}
			}
			new Thread(() =>
			{
				while (_listener.IsListening)
				{
					HttpListenerContext context;
					try { context = _listener.GetContext(); } catch { return; }
					lock (requests) requests.Add(context.Request.Url.PathAndQuery);
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					context.Response.StatusCode = status;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, giving the download up to five real seconds.
	/// </summary>
	static void RunWhileDownloading(System.Func<bool> done)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 5)
		{
			EngineHost.Run(1);
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void CombatSheetSyncImportsTheDownloadedTuning()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(CombatSheetSync));
	}

	static void CombatSheetSync()
	{
		Game.Boot();
		using (var server = new SheetServer(200, "Name\tX\tY\tZ\nPlayerAttackSpeed\t1.5\t\t\nwrathCameraOffset\t3.5\t2.25\t\nUpParry\t0.5\t2.75\t1.25\n"))
		{
			Config.webBaseAddress = server.address;
			GoogleDataSync.SyncCombat();
			CombatData data = CombatManager.GetCombatData();
			RunWhileDownloading(() => data.GetFloat("PlayerAttackSpeed") == 1.5f);

			Assert.Equal(1.5f, data.GetFloat("PlayerAttackSpeed"));
			Assert.Equal(new Vector2(3.5f, 2.25f), data.GetVector2("wrathCameraOffset"));
			Assert.Equal(new Vector3(0.5f, 2.75f, 1.25f), data.GetVector3("UpParry"));
			Assert.Contains("exportFormat=tsv", server.requests[0]);
		}
	}

	[Fact]
	public void FailedSheetDownloadKeepsTheTuning()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(FailedSheetSync));
	}

	static void FailedSheetSync()
	{
		Game.Boot();
		var errors = new List<string>();
		Application.logMessageReceived += (c, s, t) => { if (t == LogType.Error) errors.Add(c); };
		using (var server = new SheetServer(404, "Name\tX\nPlayerAttackSpeed\t9.5\n"))
		{
			Config.webBaseAddress = server.address;
			GoogleDataSync.SyncCombat();
			RunWhileDownloading(() => errors.Count > 0);

			Assert.Contains("Downloading the combat sheet failed", errors);
			Assert.Equal(1f, CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed"));
		}
	}
}
