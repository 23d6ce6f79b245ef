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
	public void BalanceSheetSyncFromTheCheatPopupImportsTheSheetIntoTheGameData()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(BalanceSheetSync));
	}

	static void BalanceSheetSync()
	{
		Game.Boot();
		// A sheet whose every cell (A1 to Z120) holds 2, but the sword's start damage at B3, the
		// wrath points at F45 and the number of level caps at G76.
		var rows = new List<string>();
		for (int row = 1; row <= 120; row++)
		{
			var cells = new List<string>();
			for (char column = 'A'; column <= 'Z'; column++)
			{
				string id = column.ToString() + row;
				cells.Add(id == "B3" ? "12.5" : id == "F45" ? "140" : id == "G76" ? "3" : "2");
			}
			rows.Add(string.Join("\t", cells));
		}
		using (var server = new SheetServer(200, string.Join("\n", rows)))
		{
			Config.webBaseAddress = server.address;
			UIController.instance.CreatePopup<Seltalio.UI.CheatPopup>();
			EngineHost.Run(1);
			((Seltalio.UI.CheatPopup)UIController.instance.GetTopmostPopup()).SyncData();
			RunWhileDownloading(() => RewardData.dataSource.dailyVideo == 2);

			Assert.Equal(12.5f, GearData.dataSource.swordInfo.start);
			Assert.Equal(140, WrathData.dataSource.maxWrathPoints);
			Assert.Equal(new List<int> { 2, 2, 2 }, LevelCapData.dataSource.player.caps);
			Assert.Equal(2, LevelCapData.dataSource.sword.maxLevel);
			// The reward tables take the sheet's rows: six relic tiers, four level tiers.
			Assert.Equal(6, RewardData.dataSource.skeletons.Count);
			Assert.Equal(2, RewardData.dataSource.GetLevelupGoldReward(1));
			Assert.Contains("gid=245784918", server.requests[0]);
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

	static Mesh Quad(float size)
	{
		return new Mesh
		{
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(size, 0, 0), new Vector3(0, 0, size), new Vector3(size, 0, size) },
			uv2 = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			triangles = new[] { 0, 2, 1, 2, 3, 1 }
		};
	}

	[Fact]
	public void LightmapReceiverGetsItsLocalToLightmapMatrix()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(LocalToLightmap));
	}

	static void LocalToLightmap()
	{
		Game.Boot();
		var floor = new GameObject("Floor");
		floor.AddComponent<MeshFilter>().sharedMesh = Quad(4);
		var renderer = floor.AddComponent<MeshRenderer>();
		var receiver = new Material(Shader.Find("Seltalio/LightmapReceiver"));
		renderer.sharedMaterial = receiver;
		// The quad takes the upper right quarter of the lightmap atlas.
		renderer.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		floor.AddComponent<LocalToUV2>();
		EngineHost.Run(1);

		Matrix4x4 toUV2 = receiver.GetMatrix("localToUV2");
		AssertClose(new Vector3(0.5f, 0.5f, 0), toUV2.MultiplyPoint(new Vector3(0, 0, 0)));
		AssertClose(new Vector3(1f, 0.5f, 0), toUV2.MultiplyPoint(new Vector3(4, 0, 0)));
		AssertClose(new Vector3(0.5f, 1f, 0), toUV2.MultiplyPoint(new Vector3(0, 0, 4)));
		AssertClose(new Vector3(0.75f, 0.75f, 0), toUV2.MultiplyPoint(new Vector3(2, 0, 2)));
	}

	static void AssertClose(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected.ToString("F4") + " got " + actual.ToString("F4"));
	}

	[Fact]
	public void ZoneBoundsAndHeightmapVolumeAreMeasuredFromTheScene()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(ZoneBoundsAndHeightmap));
	}

	static void ZoneBoundsAndHeightmap()
	{
		Game.Boot();
		var zone = new GameObject("Zone");
		var ground = new GameObject("Ground");
		ground.transform.parent = zone.transform;
		ground.transform.position = new Vector3(-20, 0, 10);
		ground.AddComponent<MeshFilter>().sharedMesh = Quad(60);
		ground.AddComponent<MeshRenderer>();
		var backdrop = new GameObject("FarBackdrop");
		backdrop.transform.parent = zone.transform;
		backdrop.transform.position = new Vector3(500, 0, 500);
		backdrop.AddComponent<MeshFilter>().sharedMesh = Quad(10);
		backdrop.AddComponent<MeshRenderer>();
		backdrop.AddComponent<TotalBoundsIgnore>();
		var bounds = zone.AddComponent<DorteVan.Utility.TotalBounds>();

		var volume = new GameObject("SceneHeightmap");
		volume.transform.position = new Vector3(10, 5, 40);
		volume.transform.localScale = new Vector3(60, 20, 60);
		var heightmap = volume.AddComponent<SceneHeightmap>();
		heightmap.sceneHeightmap = new Texture2D(64, 64);
		EngineHost.Run(1);

		Assert.Equal(new Vector2(60, 60), bounds.zoneSize);
		Assert.Equal(new Vector2(-20, 10), bounds.zoneOrigin);
		Assert.Same(heightmap.sceneHeightmap, Shader.GetGlobalTexture("_SceneHeightmapTex"));
		Assert.Equal(20f, Shader.GetGlobalFloat("_SceneHeightmapAltitude"));
		Assert.Equal(-5f, Shader.GetGlobalFloat("_SceneHeightmapY"));
		// The volume's corners map onto the heightmap's unit cube.
		Matrix4x4 worldToMap = Shader.GetGlobalMatrix("_SceneHeightmapInvMatrix");
		AssertClose(Vector3.zero, worldToMap.MultiplyPoint(new Vector3(-20, -5, 10)));
		AssertClose(new Vector3(0.5f, 0.5f, 0.5f), worldToMap.MultiplyPoint(new Vector3(10, 5, 40)));
	}

	[Fact]
	public void RegionProjectionMeasuresTheZoneAndReadsRegionsFromTheMap()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(RegionProjection));
	}

	static void RegionProjection()
	{
		Game.Boot();
		// A 4x4 region map: the west half is Redgrove (red), the east half Overlook (blue).
		var map = Resources.Load<Texture2D>("ui/textures/regionmap_editortest");
		map.Resize(4, 4);
		for (int x = 0; x < 4; x++)
		{
			for (int y = 0; y < 4; y++)
			{
				map.SetPixel(x, y, x < 2 ? Color.red : Color.blue);
			}
		}
		map.Apply();

		var zone = new GameObject("ForestZone");
		var ground = new GameObject("Ground");
		ground.transform.parent = zone.transform;
		ground.transform.position = new Vector3(100, 0, 200);
		ground.AddComponent<MeshFilter>().sharedMesh = Quad(400);
		ground.AddComponent<MeshRenderer>();
		var helper = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/EditorTools/ZoneRegionProjection"))).GetComponent<ZoneRegionProjectionHelper>();
		helper._zone = zone;
		EngineHost.Run(1);

		helper.CalculateZoneBounds();
		var west = Zone.RegionId.Anywhere;
		var east = Zone.RegionId.Anywhere;
		var outside = Zone.RegionId.Forest1HighDam;
		helper.GetRegion(ref west, new Vector3(150, 3, 350));
		helper.GetRegion(ref east, new Vector3(420, 3, 250));
		helper.GetRegion(ref outside, new Vector3(-50, 0, 350));

		Assert.Equal(Zone.RegionId.Forest1Redgrove, west);
		Assert.Equal(Zone.RegionId.Forest1Overlook, east);
		Assert.Equal(Zone.RegionId.Anywhere, outside);
		// The projector is centred on the zone and covers it.
		Projector projector = helper.GetComponentInChildren<Projector>();
		Assert.Equal(new Vector3(300, 50, 400), projector.transform.position);
		Assert.Equal(200f, projector.orthographicSize);
	}

	[Fact]
	public void AnimationTweakerPosesTheClipAtTheChosenFrame()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(PoseTweaker));
	}

	static void PoseTweaker()
	{
		Game.Boot();
		var model = new GameObject("Angel");
		var animation = model.AddComponent<Animation>();
		var tweaker = model.AddComponent<animationTweaker>();
		tweaker._AnimationClip = new AnimationClip { name = "ParryRight", length = 1.2f };
		tweaker.AnimFrame = 0.25f;
		EngineHost.Run(1);

		AnimationState state = animation["ParryRight"];
		Assert.NotNull(state);
		Assert.Equal(0.25f, state.normalizedTime, 3);
		// Posed, not playing.
		Assert.False(state.enabled);
		Assert.False(animation.isPlaying);
	}
}
