/*
 * Tests for editor and data tools, each [Fact] handing its static scenario to Isolated.Run by
 * class and method name. The sheet scenarios point Config.webBaseAddress at a local SheetServer
 * that answers every request with one fixed body. They start a sync, then pump frames with
 * RunWhileDownloading until the imported value shows or five real seconds pass. The listener
 * thread fills the server's requests list, and the test reads it afterwards to check the query
 * string. Other scenarios build small scenes from Quad meshes and check shader globals, property
 * blocks, projector placement, animation poses, generated code and hide flags.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using DorteVan.data;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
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
		/// <summary>
		/// Owned by the server. Dispose closes it, which makes the pending GetContext on the
		/// serving thread throw and so ends that thread.
		/// </summary>
		readonly HttpListener _listener = new HttpListener();
		/// <summary>
		/// Appended under a lock by the serving thread. Tests read index 0 after the download to
		/// check which sheet or format was asked for.
		/// </summary>
		public readonly List<string> requests = new List<string>();
		/// <summary>
		/// The prefix that started successfully, with a trailing slash, ready to be assigned to
		/// Config.webBaseAddress.
		/// </summary>
		public string address;

		public SheetServer(int status, string body)
		{
			// Tries ports upward from 18500. The exception filter swallows a failed Start only
			// while port is below 18600, so a failure at 18600 escapes and the constructor throws.
			// If 18500 is taken, Start throws, the catch is empty, and the loop retries with
			// 18501.
			for (int port = 18500; ; port++)
			{
				try
				{
					address = "http://127.0.0.1:" + port + "/";
					// Clears the prefix of the previous failed attempt, so only one address is
					// ever registered.
					_listener.Prefixes.Clear();
					_listener.Prefixes.Add(address);
					_listener.Start();
					break;
				}
				catch (HttpListenerException) when (port < 18600)
				{
				}
			}
			// A background thread, so an undisposed server cannot keep the process alive. It
			// serves requests one at a time.
			new Thread(() =>
			{
				while (_listener.IsListening)
				{
					HttpListenerContext context;
					// GetContext throws once the listener is closed, and returning then is how the
					// thread stops.
					try { context = _listener.GetContext(); } catch { return; }
					// Locked because the test thread reads the list while this thread may still
					// add to it.
					lock (requests) requests.Add(context.Request.Url.PathAndQuery);
					// Every path gets the same status and body, so the sheet or tab asked for only
					// shows in requests.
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
		// Measures real time, not frames. Each pass runs one frame and sleeps 5 ms so the download
		// and the listener thread can progress. On timeout it simply returns and the caller's
		// asserts report the failure.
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
		// A header row, then rows with one, two and three value columns. Empty trailing cells are
		// still tab-separated, and the getters read them as float, Vector2 and Vector3.
		using (var server = new SheetServer(200, "Name\tX\tY\tZ\nPlayerAttackSpeed\t1.5\t\t\nwrathCameraOffset\t3.5\t2.25\t\nUpParry\t0.5\t2.75\t1.25\n"))
		{
			Config.webBaseAddress = server.address;
			GoogleDataSync.SyncCombat();
			CombatData data = CombatManager.GetCombatData();
			// Waits for the value to move off its default of 1, which FailedSheetSync relies on as
			// the unchanged tuning, to the sheet's 1.5.
			RunWhileDownloading(() => data.GetFloat("PlayerAttackSpeed") == 1.5f);

			Assert.Equal(1.5f, data.GetFloat("PlayerAttackSpeed"));
			Assert.Equal(new Vector2(3.5f, 2.25f), data.GetVector2("wrathCameraOffset"));
			Assert.Equal(new Vector3(0.5f, 2.75f, 1.25f), data.GetVector3("UpParry"));
			// The combat download asks for tab-separated export in its query.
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
		// Builds 120 rows of 26 columns, 3120 cells in all. A cell's id is its column letter
		// followed by its row number, so the third cell of row 1 is C1.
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
			// Almost every cell holds 2, so the daily video reward reading 2 signals that the
			// import has run.
			RunWhileDownloading(() => RewardData.dataSource.dailyVideo == 2);

			Assert.Equal(12.5f, GearData.dataSource.swordInfo.start);
			Assert.Equal(140, WrathData.dataSource.maxWrathPoints);
			// G76 holds 3, so the player gets three level caps, each read as 2 from the
			// surrounding cells.
			Assert.Equal(new List<int> { 2, 2, 2 }, LevelCapData.dataSource.player.caps);
			Assert.Equal(2, LevelCapData.dataSource.sword.maxLevel);
			// The reward tables take the sheet's rows: six relic tiers, four level tiers.
			Assert.Equal(6, RewardData.dataSource.skeletons.Count);
			Assert.Equal(2, RewardData.dataSource.GetLevelupGoldReward(1));
			// The balance sync asks for its tab by gid in the query.
			Assert.Contains("gid=245784918", server.requests[0]);
		}
	}

	[Fact]
	public void BalanceSheetSyncReadsDotDecimalsOnADeviceWithCommaDecimals()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(BalanceSheetSyncWithCommaDecimals));
	}

	static void BalanceSheetSyncWithCommaDecimals()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so reading "12.5" by the current culture would not
		// give 12.5. The reused scenario still asserts 12.5.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			BalanceSheetSync();
		}
		finally
		{
			// Restored in finally so a failing assert does not leave the culture changed for later
			// code in the process.
			CultureInfo.CurrentCulture = culture;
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
		// Collects only error-level log messages. The wait below ends on the first one.
		Application.logMessageReceived += (c, s, t) => { if (t == LogType.Error) errors.Add(c); };
		using (var server = new SheetServer(404, "Name\tX\nPlayerAttackSpeed\t9.5\n"))
		{
			Config.webBaseAddress = server.address;
			GoogleDataSync.SyncCombat();
			RunWhileDownloading(() => errors.Count > 0);

			Assert.Contains("Downloading the combat sheet failed", errors);
			// The 404 body holds 9.5, yet the value stays at its default of 1.
			Assert.Equal(1f, CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed"));
		}
	}

	/// <summary>
	/// A square in the XZ plane from the origin to (size, 0, size), whose uv2 runs 0 to 1 along x
	/// and z. With Quad(4), the vertex (4,0,4) has uv2 (1,1).
	/// </summary>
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

		var block = new MaterialPropertyBlock();
		renderer.GetPropertyBlock(block);
		Matrix4x4 toUV2 = block.GetMatrix("localToUV2");
		AssertClose(new Vector3(0.5f, 0.5f, 0), toUV2.MultiplyPoint(new Vector3(0, 0, 0)));
		AssertClose(new Vector3(1f, 0.5f, 0), toUV2.MultiplyPoint(new Vector3(4, 0, 0)));
		AssertClose(new Vector3(0.5f, 1f, 0), toUV2.MultiplyPoint(new Vector3(0, 0, 4)));
		// The quad's centre (2,0,2) has uv2 (0.5,0.5), which maps to 0.5·0.5+0.5 = 0.75 on both
		// axes.
		AssertClose(new Vector3(0.75f, 0.75f, 0), toUV2.MultiplyPoint(new Vector3(2, 0, 2)));
	}

	static void AssertClose(Vector3 expected, Vector3 actual)
	{
		// Compares by distance with a 1e-4 tolerance, and prints both vectors to four decimals on
		// failure.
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
		// Quad(60) placed at (-20,0,10) spans x -20 to 40 and z 10 to 70, giving origin (-20,10)
		// and size 60 by 60.
		ground.transform.position = new Vector3(-20, 0, 10);
		ground.AddComponent<MeshFilter>().sharedMesh = Quad(60);
		ground.AddComponent<MeshRenderer>();
		var backdrop = new GameObject("FarBackdrop");
		backdrop.transform.parent = zone.transform;
		backdrop.transform.position = new Vector3(500, 0, 500);
		backdrop.AddComponent<MeshFilter>().sharedMesh = Quad(10);
		backdrop.AddComponent<MeshRenderer>();
		// Without this marker the backdrop at (500,0,500) would stretch the measured bounds far
		// past the ground.
		backdrop.AddComponent<TotalBoundsIgnore>();
		var bounds = zone.AddComponent<DorteVan.Utility.TotalBounds>();

		var volume = new GameObject("SceneHeightmap");
		volume.transform.position = new Vector3(10, 5, 40);
		// A volume centred at y 5 and 20 high spans y -5 to 15, hence an altitude of 20 and a base
		// Y of -5.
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
		// The corner (-20,-5,10) is centre minus half the scale on each axis, so it maps to the
		// cube's origin, and the centre maps to 0.5.
		AssertClose(Vector3.zero, worldToMap.MultiplyPoint(new Vector3(-20, -5, 10)));
		AssertClose(new Vector3(0.5f, 0.5f, 0.5f), worldToMap.MultiplyPoint(new Vector3(10, 5, 40)));

		// The RenderHeightMap menu renders the volume from above into a texture of the tool's size
		// (the stand-in's camera clears to black), binds it, and gives excluded renderers back.
		var excluded = new Material(Shader.Find("Seltalio/LightmapReceiver"));
		var water = new GameObject("Water").AddComponent<MeshRenderer>();
		water.sharedMaterial = excluded;
		heightmap.materialsExclude.Add(excluded);
		// The texture size is taken from this setting, so the render below comes out 128 by 128.
		heightmap.texSize = SceneHeightmap.TexSize.x128;
		heightmap.SendMessage("RenderHeightMap");
		Texture2D rendered = heightmap.sceneHeightmap;
		Assert.Equal(128, rendered.width);
		Assert.Equal(128, rendered.height);
		Assert.Equal(Color.black, rendered.GetPixel(127, 127));
		Assert.Same(rendered, Shader.GetGlobalTexture("_SceneHeightmapTex"));
		// The excluded renderer is switched back on after the render.
		Assert.True(water.enabled);
		// The temporary camera used for the render is gone afterwards.
		Assert.Null(GameObject.Find("HeightmapCamera"));

		// The precise map fits the volume around the spawn points of the scene's zone, heightChange
		// beyond them, and renders it region by region; the markers stay with saveSpawnPositions.
		var heights = new List<float>();
		// Spawn data is loaded by scene name. A scene named S reads
		// LevelSpawnData/S/S_enemySpawns, _chestSpawns and _destructibleSpawns.
		string area = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		string spawns = "LevelSpawnData/" + area + "/" + area;
		heights.AddRange(Resources.Load<EnemySpawnData>(spawns + "_enemySpawns").spawnPoints.Select(p => p.spawnPosition.y));
		heights.AddRange(Resources.Load<ChestSpawnData>(spawns + "_chestSpawns").spawnPoints.Select(p => p.spawnPosition.y));
		heights.AddRange(Resources.Load<DestructibleSpawnData>(spawns + "_destructibleSpawns").spawnPoints.Select(p => p.spawnPosition.y));
		Assert.NotEmpty(heights);
		heightmap.renderDetail = 4;
		heightmap.saveSpawnPositions = true;
		heightmap.SendMessage("RenderPreciseHeightMap");
		Assert.Equal(128, heightmap.sceneHeightmapPrecise.width);
		Assert.Same(heightmap.sceneHeightmapPrecise, Shader.GetGlobalTexture("_SceneHeightmapPreciseTex"));
		// The volume is centred between the lowest and highest spawn. With heights 0 and 10 and
		// heightChange 2, the centre is 5 and the height below is 10 + 4 = 14.
		Assert.Equal((heights.Min() + heights.Max()) / 2, volume.transform.position.y, 3);
		Assert.Equal(heights.Max() - heights.Min() + 2 * heightmap.heightChange, volume.transform.localScale.y, 3);
		// saveSpawnPositions leaves one marker per spawn point under SpawnPositions.
		Assert.Equal(heights.Count, GameObject.Find("SpawnPositions").transform.childCount);
	}

	[Fact]
	public void RegionProjectionMeasuresTheZoneAndReadsRegionsFromTheMap()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(RegionProjection));
	}

	static void RegionProjection()
	{
		Game.Boot();
		// The mountain zone: its region map has Stonegate (red) in the south, Grey Tarn (green) in
		// the north-west and The Gorge (blue) in the north-east.
		var zone = new GameObject("MountainZone01");
		var ground = new GameObject("Ground");
		ground.transform.parent = zone.transform;
		ground.AddComponent<MeshFilter>().sharedMesh = Quad(320);
		ground.AddComponent<MeshRenderer>();
		var helper = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/EditorTools/ZoneRegionProjection"))).GetComponent<ZoneRegionProjectionHelper>();
		// Set before the first frame so the helper measures this zone.
		helper._zone = zone;
		EngineHost.Run(1);

		helper.CalculateZoneBounds();
		var south = Zone.RegionId.Anywhere;
		var northWest = Zone.RegionId.Anywhere;
		var northEast = Zone.RegionId.Anywhere;
		// Starts as a real region so the assert proves GetRegion overwrites it for a point outside
		// the zone, at x -50.
		var outside = Zone.RegionId.Mountain1Stonegate;
		helper.GetRegion(ref south, new Vector3(160, 3, 40));
		helper.GetRegion(ref northWest, new Vector3(60, 3, 280));
		helper.GetRegion(ref northEast, new Vector3(300, 3, 280));
		helper.GetRegion(ref outside, new Vector3(-50, 0, 100));

		Assert.Equal(Zone.RegionId.Mountain1Stonegate, south);
		Assert.Equal(Zone.RegionId.Mountain1GreyTarn, northWest);
		Assert.Equal(Zone.RegionId.Mountain1TheGorge, northEast);
		Assert.Equal(Zone.RegionId.Anywhere, outside);
		// The projector is centred on the zone and covers it.
		Projector projector = helper.GetComponentInChildren<Projector>();
		// Quad(320) spans 0 to 320, so the projector sits over the centre at 160. Its orthographic
		// size is half the width, and its height is 50.
		Assert.Equal(new Vector3(160, 50, 160), projector.transform.position);
		Assert.Equal(160f, projector.orthographicSize);

		// A zone measured by its box collider alone, without renderers.
		var boxZone = new GameObject("BoxZone");
		BoxCollider box = boxZone.AddComponent<BoxCollider>();
		box.center = new Vector3(100, 0, 100);
		box.size = new Vector3(200, 10, 200);
		helper._zone = boxZone;
		helper.colliderBased = true;
		helper.CalculateZoneBounds();
		// Box centre (100,0,100) and size 200 give a centre of 100 and a half-size of 100. The
		// height stays 50.
		Assert.Equal(new Vector3(100, 50, 100), projector.transform.position);
		Assert.Equal(100f, projector.orthographicSize);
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
		// Given as a fraction of the clip: 0.25 of a 1.2 s clip poses it at 0.3 s.
		tweaker.AnimFrame = 0.25f;
		EngineHost.Run(1);

		AnimationState state = animation["ParryRight"];
		Assert.NotNull(state);
		Assert.Equal(0.25f, state.normalizedTime, 3);
		// Posed, not playing.
		Assert.False(state.enabled);
		Assert.False(animation.isPlaying);
	}

	/// <summary>
	/// Counts the key-frame calls the preview makes on the model, with the clip time they came at.
	/// </summary>
	public class HitProbe : MonoBehaviour
	{
		/// <summary>
		/// The clip time of each OnHit call, read at the moment the event fires.
		/// </summary>
		public readonly List<float> hits = new List<float>();

		void OnHit()
		{
			hits.Add(GetComponent<Animation>()["Swing"].time);
		}
	}

	[Fact]
	public void AnimationPreviewPosesTheClipOnTheModelFrameByFrame()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(PreviewClip));
	}

	static void PreviewClip()
	{
		Game.Boot();
		var model = new GameObject("Blocker");
		var animation = model.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { name = "Swing", length = 0.5f }, "Swing");
		animation.AddClip(new AnimationClip { name = "Slash", length = 0.25f }, "Slash");
		var probe = model.AddComponent<HitProbe>();
		var swing = new NodeSys.AnimNode();
		swing.AttackClip.itemName = "Swing";
		// The event sits at frame 6, which at 24 frames a second is 0.25 s, the time expected in
		// hits.
		swing.KeyFrameEvents.Add(new LzAnimationEvent(6, "Function", "OnHit"));

		// The node editor plays the node's clip and updates the preview on each of its frames: the
		// clip is posed at 24 frames a second, not played, and the hit fires at its frame.
		AnimationPreview.PlayAnimation("Swing", model, swing);
		// Thirteen updates, frames 0 to 12. Frame 12 is 0.5 s, the clip's length, so the preview
		// ends after it.
		for (int frame = 0; frame <= 12; frame++)
		{
			Assert.True(AnimationPreview.IsPlaying());
			AnimationPreview.Update();
			EngineHost.Run(1);
			Assert.Equal(frame / 24f, animation["Swing"].time, 4);
			Assert.False(animation.isPlaying);
		}
		Assert.False(AnimationPreview.IsPlaying());
		Assert.Equal(new List<float> { 0.25f }, probe.hits);

		// A sequence poses its clips one after the other.
		var slash = new NodeSys.AnimNode();
		slash.AttackClip.itemName = "Slash";
		var sequence = new List<NodeSys.NodePanel> { swing, slash };
		AnimationPreview.PlaySequenceOnGameObject(sequence, model);
		for (int frame = 0; frame <= 12; frame++)
		{
			// Thirteen updates carry the preview through the whole Swing clip, as above.
			AnimationPreview.Update();
		}
		Assert.True(AnimationPreview.IsPlaying(sequence));
		AnimationPreview.Update();
		AnimationPreview.Update();
		// The first update after Swing poses frame 0 of Slash and the second frame 1, hence 1/24
		// s.
		Assert.Equal(1 / 24f, animation["Slash"].time, 4);
		for (int frame = 2; frame <= 6; frame++)
		{
			AnimationPreview.Update();
		}
		// Frames 2 to 6 bring Slash to 6/24 = 0.25 s, its length, so the sequence has ended.
		Assert.False(AnimationPreview.IsPlaying());
	}

	[Fact]
	public void RegeneratedStatisticsCompileWithTheGamesCalls()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(RegenerateStatistics));
	}

	static void RegenerateStatistics()
	{
		Game.Boot();
		// The data-point sheet lists the statistics the game keeps, one row each.
		var rows = new List<string> { "Event\tProperty\tDescription\tType\tMixpanel\tFlurry\tStats" };
		foreach (System.Type group in typeof(Seltalio.data.StatisticsDataPoints.Statistics).GetNestedTypes())
		{
			foreach (PropertyInfo property in group.GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				// Maps int, bool and float to their sheet names, and every other property type to
				// string.
				string type = property.PropertyType == typeof(int) ? "int" : property.PropertyType == typeof(bool) ? "bool" : property.PropertyType == typeof(float) ? "float" : "string";
				rows.Add(group.Name + "\t" + property.Name + "\tKept by the game\t" + type + "\t1\t0\t1");
			}
		}
		// A blank row between the statistics is passed over.
		rows.Insert(2, "\t\t\t\t\t\t");
		// Generated files land under Application.dataPath/Scripts, and the finally below removes
		// that folder recursively.
		string folder = Path.Combine(Application.dataPath, "Scripts");
		string generated = Path.Combine(folder, "Seltalio", "data", "StatisticsDataPoints");
		Directory.CreateDirectory(generated);
		try
		{
			using (var server = new SheetServer(200, string.Join("\n", rows)))
			{
				Config.webBaseAddress = server.address;
				GoogleDataSync.SyncStatisticsDataPoints();
				// The appearance of StatisticsEventRes.cs is taken as the sign that generation has
				// finished.
				RunWhileDownloading(() => File.Exists(Path.Combine(generated, "StatisticsEventRes.cs")));
			}

			// The game reads and writes the statistics through the classes, as CombatManager does.
			string calls = @"
				static class GameCalls
				{
					static void StartOfBattle(int potions, bool corrupted, float clock)
					{
						Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countPotionsAvailable = potions;
						Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_activeCorruption = corrupted;
						Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_gameclockStartofBattle = clock;
						Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_opponentType = ""Blocker"";
						Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countParries_direction_L++;
						bool won = Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_Win;
					}
				}";
			// The calls use an int setter, a bool setter, a float setter, a string setter, an
			// increment and a bool getter, so each generated property must be static, readable and
			// writable. References are the running runtime's assemblies plus the game's and the
			// engine's.
			var references = ((string)System.AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
				.Concat(new[] { typeof(StatisticsStorage).Assembly.Location, typeof(GameObject).Assembly.Location })
				.Select(path => MetadataReference.CreateFromFile(path));
			var compilation = CSharpCompilation.Create("Regenerated",
				new[] { CSharpSyntaxTree.ParseText(File.ReadAllText(Path.Combine(generated, "Statistics.cs"))), CSharpSyntaxTree.ParseText(calls) },
				references, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
			// Only error diagnostics count. Warnings in the regenerated code do not fail the test.
			var errors = compilation.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error).Select(d => d.ToString()).ToList();
			Assert.Empty(errors);
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void DontBuildMeUnderUnity56KeepsItsObjectOutOfTheBuild()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(DontBuild));
	}

	static void DontBuild()
	{
		// The engine stand-in reports Unity 5.6.
		Game.Boot();
		var helper = new GameObject("LevelDesignHelper");
		helper.AddComponent<DontBuildMe>();
		// The hide flag is already set once the component is added, before any frame runs.
		Assert.Equal(HideFlags.DontSaveInBuild, helper.hideFlags);
		// In play it switches its object off.
		EngineHost.Run(1);
		// After one frame, the object's own active flag is off.
		Assert.False(helper.activeSelf);
	}

	[Fact]
	public void CubemapBakeMergesTheBackgroundAndTheProbePasses()
	{
		Isolated.Run(typeof(EditorToolsTest), nameof(CubemapBake));
	}

	static void CubemapBake()
	{
		Game.Boot();
		new GameObject("Backdrop").AddComponent<DorteVan.BackgroundCamera>();
		var probe = new GameObject("Probe").AddComponent<CubemapProbe>();
		probe.cubemap = new Cubemap(32, TextureFormat.ARGB32, false);
		var areas = new GameObject("CubemapAreas").AddComponent<CubemapAreas>();
		// Lets the bake run inside this test scene.
		areas.TestScene = true;

		// The probe's own pass clears to the background colour; where that is opaque the merge takes
		// the background pass (which the stand-in renders blank), elsewhere the probe's pass.
		areas.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 1f);
		// With a fully opaque background colour the merge takes the background pass, which comes
		// out clear.
		areas.SendMessage("BakeAllProbes");
		Assert.Equal(Color.clear, probe.cubemap.GetPixel(CubemapFace.PositiveX, 5, 5));
		areas.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 0.5f);
		areas.SendMessage("BakeAllProbes");
		// With alpha 0.5 the merge keeps the probe's own pass, which holds the background colour.
		Assert.Equal(areas.backgroundColor, probe.cubemap.GetPixel(CubemapFace.NegativeZ, 5, 5));
		// The temporary camera used for the bake is destroyed.
		Assert.Null(GameObject.Find("tempCam"));
	}
}
