using System.Collections.Generic;
using DorteVan;
using UnityEngine;
using Xunit;

public class EffectsTest
{
	[Fact]
	public void PooledParryEffectAndListedEffectPlayAndExpire()
	{
		Isolated.Run(typeof(EffectsTest), nameof(PooledAndListedEffects));
	}

	static void PooledAndListedEffects()
	{
		Game.Boot();
		var exceptions = Story.CollectExceptions();

		GameObjectPool pool = GameObjectPool.GetPool("ParryParticle_TakeDamage");
		Assert.NotNull(pool);
		Assert.Equal(2, pool.transform.childCount);

		var at = new Vector3(3, 1, 2);
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.Parry, at);
		PooledParticleSystem parry = pool.GetComponentsInChildren<PooledParticleSystem>()[0];
		Assert.True(parry.gameObject.activeSelf);
		Assert.Equal(at, parry.transform.position);
		Assert.True(parry.GetComponent<ParticleSystem>().isPlaying);
		// The parry flash faces away from the camera.
		Vector3 toCamera = (GameCamera.camera.transform.position - at).normalized;
		Assert.True(Vector3.Dot(parry.transform.forward, toCamera) < -0.99f);

		GameObject spark = Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", at);
		Assert.Equal(at + new Vector3(0, 0.5f, 0), spark.transform.position);
		EngineHost.Run(6);
		Assert.True(spark.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y > 0.3f);

		EngineHost.RunUntil(() => !parry.gameObject.activeSelf, 60);
		Assert.False(parry.gameObject.activeSelf);
		EngineHost.RunUntil(() => spark == null, 60);
		Assert.True(spark == null);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void EffectWithoutAPathForTheDevicePresetIsNotSpawned()
	{
		Isolated.Run(typeof(EffectsTest), nameof(EffectSkippedOnWeakPreset));
	}

	static void EffectSkippedOnWeakPreset()
	{
		Game.Boot();
		MobileDeviceManager.ApplyPreset(MobileDeviceManager.PresetType.SUPER_LOW);

		Assert.Null(Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", Vector3.zero));
		Assert.Null(GameObject.Find("ArmorBreakSpark(Clone)"));
	}
}

public class RenderingTest
{
	[Fact]
	public void DevicePresetDrivesShadersLodDistancesAndFog()
	{
		Isolated.Run(typeof(RenderingTest), nameof(DeviceTunedRendering));
	}

	static void DeviceTunedRendering()
	{
		// A device the performance table rates LOW (GPU score 450): fog at 0.8, LOD ranges at 0.7.
		SystemInfo.deviceModel = "samsung GT-I9300";
		Game.Boot();
		Assert.Equal(MobileDeviceManager.PresetType.LOW, MobileDeviceManager.CurrentPresetType);

		// Scene objects as a level carries them.
		Shader full = Shader.Find("Seltalio/Terrain"), cheap = Shader.Find("Seltalio/TerrainLow");
		var terrain = new Material(full);
		var shift = new GameObject("DeviceMaterialShift").AddComponent<DeviceMaterialShift>();
		shift.deviceMaterialShiftSetups.Add(new DeviceMaterialShiftSetup
		{
			material = terrain,
			defaultShader = full,
			shiftSetups = new List<ShiftSetup> { new ShiftSetup { shader = cheap, preset = MobileDeviceManager.PresetType.LOW } }
		});

		var ruin = new GameObject("Ruin");
		var detailed = new GameObject("Ruin_High");
		var simple = new GameObject("Ruin_Low");
		var lod = ruin.AddComponent<LodSystem>();
		lod.LodData.Add(new LodSystemData { HighLevelObj = detailed, LowLevelObj = simple, Distance = 50, LodBounds = new Bounds(new Vector3(0, 0, 100), new Vector3(10, 10, 10)) });

		var zoneLook = new GameObject("ZoneRenderSettings").AddComponent<RenderingSettings>();
		zoneLook.fogEdit = true;
		zoneLook.FogStart = 20;
		zoneLook.FogEnd = 150;
		zoneLook.FogColor = Color.blue;
		zoneLook.multiCullingRangeEdit = true;
		zoneLook.multiRangeCullingSettings = new MultiRangeCullingSettings();

		Transform cam = GameCamera.camera.transform;
		cam.position = new Vector3(0, 0, 65);
		EngineHost.Run(2);
		Assert.Same(cheap, terrain.shader);
		Assert.True(detailed.activeSelf);
		Assert.False(simple.activeSelf);

		// 40 units from the ruin's bounds: past 50 * 0.7.
		cam.position = new Vector3(0, 0, 55);
		EngineHost.Run(1);
		Assert.False(detailed.activeSelf);
		Assert.True(simple.activeSelf);

		zoneLook.Execute();
		EngineHost.Run(3);
		Assert.True(RenderSettings.fog);
		Assert.Equal(120f, RenderSettings.fogEndDistance, 3);
		Assert.Equal(16f, RenderSettings.fogStartDistance, 3);
		Assert.Equal(Color.blue, GameCamera.camera.backgroundColor);
		Assert.Equal(new Vector4(150, 130, 0, 0), Shader.GetGlobalVector("_FogParams"));
		Assert.Equal(50f, GameCamera.camera.layerCullDistances[14], 3);
		Assert.Equal(40f, GameCamera.camera.layerCullDistances[17], 3);

		// Leaving the level puts the default shaders back on the shared materials.
		Object.Destroy(shift.gameObject);
		EngineHost.Run(1);
		Assert.Same(full, terrain.shader);
	}

	[Fact]
	public void LowMemoryDeviceGetsSuperLowAndKeepsOnlyDetailedLodObjects()
	{
		Isolated.Run(typeof(RenderingTest), nameof(LowMemoryDevice));
	}

	static void LowMemoryDevice()
	{
		// Listed as a HIGH device, but with 512 MB it is run at SUPER_LOW.
		SystemInfo.deviceModel = "iPhone7,2";
		SystemInfo.systemMemorySize = 512;
		Game.Boot();
		Assert.Equal(MobileDeviceManager.PresetType.SUPER_LOW, MobileDeviceManager.CurrentPresetType);

		var detailed = new GameObject("Tower_High");
		var simple = new GameObject("Tower_Low");
		var lod = new GameObject("Tower").AddComponent<LodSystem>();
		lod.LodData.Add(new LodSystemData { HighLevelObj = detailed, LowLevelObj = simple, Distance = 10, LodBounds = new Bounds(new Vector3(0, 0, 500), Vector3.one) });
		EngineHost.Run(2);

		// Far away, yet the simplified copy is gone to save memory and the detailed one stays.
		Assert.True(simple == null);
		Assert.True(detailed.activeSelf);
	}
}
