/*
 * Two test classes check the game's effect and rendering behaviour. Each [Fact] hands a static
 * scenario to Isolated.Run by type and method name. Each scenario boots the game through
 * Game.Boot, Duel.EnterWorld or Screens.BootIntoExplore. It then starts collecting logged
 * exceptions, steps the engine with EngineHost.Run or RunUntil, and asserts on the scene, the hero
 * and the render state. Most scenarios end by asserting that no exception was collected.
 */
using System.Collections.Generic;
using DorteVan;
using Seltalio.data;
using Seltalio.UI;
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
		// Collection starts after boot, so only exceptions logged from here on fail the test.
		var exceptions = Story.CollectExceptions();

		GameObjectPool pool = GameObjectPool.GetPool("ParryParticle_TakeDamage");
		Assert.NotNull(pool);
		// The pool is expected to hold exactly two copies before any effect has played.
		Assert.Equal(2, pool.transform.childCount);

		var at = new Vector3(3, 1, 2);
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.Parry, at);
		// The first pooled copy is the one the parry effect is expected to use.
		PooledParticleSystem parry = pool.GetComponentsInChildren<PooledParticleSystem>()[0];
		Assert.True(parry.gameObject.activeSelf);
		Assert.Equal(at, parry.transform.position);
		Assert.True(parry.GetComponent<ParticleSystem>().isPlaying);
		// The parry flash faces away from the camera.
		Vector3 toCamera = (GameCamera.camera.transform.position - at).normalized;
		// A dot product below -0.99 with the direction to the camera puts the flash's forward
		// within about 8 degrees of pointing straight away from it.
		Assert.True(Vector3.Dot(parry.transform.forward, toCamera) < -0.99f);

		GameObject spark = Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", at);
		// The listed effect is placed half a unit above the requested point.
		Assert.Equal(at + new Vector3(0, 0.5f, 0), spark.transform.position);
		EngineHost.Run(6);
		// After 6 frames the main texture's vertical offset has to have moved past 0.3, which
		// shows the effect animating.
		Assert.True(spark.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y > 0.3f);

		// RunUntil's result is not asserted here; the next line checks the end state instead.
		EngineHost.RunUntil(() => !parry.gameObject.activeSelf, 60);
		Assert.False(parry.gameObject.activeSelf);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// waits for the spark to be destroyed.
		EngineHost.RunUntil(() => spark == null, 60);
		Assert.True(spark == null);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void APotionDrunkWithAStaminaShardSocketedLightsTheShardOnTheHero()
	{
		Isolated.Run(typeof(EffectsTest), nameof(StaminaShard));
	}

	static void StaminaShard()
	{
		Duel.EnterWorld();
		var exceptions = Story.CollectExceptions();
		BrewAPotionAndSocketAStaminaShard();
		Duel.MeetBlocker();
		// The blocker has to hurt the hero first, or the potion's effect on life could not be
		// seen.
		Assert.True(EngineHost.RunUntil(() => Hero.currentLife < Hero.maxLife, 900));

		UICamera.SimulateClick(UIController.instance.GetTopScreen().transform.Find("PotionButton").gameObject);
		EngineHost.Run(5);
		// With the stamina shard socketed, drinking is expected to lift life above its maximum.
		Assert.True(Hero.currentLife > Hero.maxLife);
		// The shard effects live under a fixed bone path inside the hero model, so a renamed bone
		// breaks this lookup.
		ShardParticles shard = Hero.ingameModel.transform.Find("HeroFBX/Angel_Skeleton_grp/ShardRoot").GetComponent<ShardParticles>();
		ShardParticles.ShardEffect glow = shard.shardEffects.Find(effect => effect.effectId == "ShardStamina");
		Assert.True(glow.isActive);
		Assert.Contains(glow.particles, particles => particles.isPlaying);
		Assert.Empty(exceptions);
	}

	// The saved game gets a brewed potion and a stamina shard in the potion socket.
	static void BrewAPotionAndSocketAStaminaShard()
	{
		// A feature is unlocked by id, and the potion feature is unlocked and also marked as used.
		FeatureUnlockSystem.UnlockFeature("e384c990-b7b5-44da-b1c6-ee00bec8892a", true);
		FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.UsePotion, true);
		FeatureUnlockSystem.UseFeature(FeatureUnlockSystem.Features.UsePotion, true);
		Potion potion = Hero.potionManager.potions[0];
		// Brew followed by Hurry leaves the first potion ready without waiting out its brewing
		// time.
		potion.Brew();
		potion.Hurry();
		Shard stamina = new Shard(Shard.Kind.Stamina, 1);
		Hero.shardManager.Add(stamina);
		Hero.shardManager.Equip(stamina);
	}

	[Fact]
	public void APotionDrunkAfterAWrathStillLightsTheShardOnTheHero()
	{
		Isolated.Run(typeof(EffectsTest), nameof(ShardAfterWrath));
	}

	static void ShardAfterWrath()
	{
		Duel.EnterWorld(wrath: true);
		var exceptions = Story.CollectExceptions();
		BrewAPotionAndSocketAStaminaShard();
		bool ended = false;
		CombatManager.onWrathEnd += () => ended = true;
		Duel.MeetBlocker();
		// The loop makes up to 40 parry attempts with 20 frames after each and stops once the
		// wrath gauge reports full. A false from ParryNextAttack, meaning no window opened, just
		// moves on to the next attempt.
		for (int i = 0; i < 40 && CombatManager.GetCurrentWrathNormalized() < 1f; i++)
		{
			Duel.ParryNextAttack();
			EngineHost.Run(20);
		}
		// The HUD bar is checked on its own, because it can lag behind the gauge value before the
		// button is used.
		Assert.True(EngineHost.RunUntil(() => Duel.Bar("PlayerBox/WrathBar/Bar").value > 0.99f, 200));
		UICamera.SimulateClick(GameObject.Find("WrathButton"));
		// The wrath has to end before the blocker can hurt the hero again, which the next wait
		// needs.
		Assert.True(EngineHost.RunUntil(() => ended, 3000));
		Assert.True(EngineHost.RunUntil(() => Hero.currentLife < Hero.maxLife, 900));

		UICamera.SimulateClick(UIController.instance.GetTopScreen().transform.Find("PotionButton").gameObject);
		EngineHost.Run(5);
		ShardParticles shard = Hero.ingameModel.transform.Find("HeroFBX/Angel_Skeleton_grp/ShardRoot").GetComponent<ShardParticles>();
		Assert.True(shard.shardEffects.Find(effect => effect.effectId == "ShardStamina").isActive);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void ASwordForgedInTheHeroScreenFlashesOnTheHeroBackInTheWorld()
	{
		Isolated.Run(typeof(EffectsTest), nameof(SwordUpgradeFlash));
	}

	static void SwordUpgradeFlash()
	{
		const string sword = "56af9182-4bb4-4f0f-b105-8ce1b232be74";
		// The game starts in exploration with these two features unlocked; using the sword feature
		// afterwards marks it as seen.
		Screens.BootIntoExplore("a741d8b5-f50c-4e08-9767-6b8854052dcd", sword);
		FeatureUnlockSystem.UseFeature(sword);
		var exceptions = Story.CollectExceptions();
		// Titanite is set to exactly the cost of the next sword level, so one forge is affordable.
		Hero.inventory.titanite = Hero.sword.titaniteToNextLevel;

		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		UICamera.SimulateClick(UIController.instance.GetTopScreen().transform.Find("Buttons/Sword").gameObject);
		EngineHost.Run(10);
		Transform forge = Object.FindObjectOfType<MaterialUpgradeModule>().transform;
		Tap(forge.Find("ButtonSection/StartUpgradeButton"));
		// The upgrade button on the popup confirms the forge.
		Tap(UIController.instance.GetTopmostPopup().transform.Find("UpgradeButton"));
		// The first forge is hurried for free.
		Tap(forge.Find("ButtonSection/FinishForgeButton"));
		Tap(forge.Find("ButtonSection/ClaimButton"));
		Assert.True(EngineHost.RunUntil(() => Hero.sword.level == 2, 120));

		// The flash waits for the world: none shows behind the hero screen.
		HashSet<string> effects = new HashSet<string>();
		// The condition is always false, so all 30 frames run while the shown effects are noted.
		EngineHost.RunUntil(Duel.NotingEffects(effects, () => false), 30);
		Assert.DoesNotContain("FX_swordUpgrade", effects);
		// Two screens are closed one after the other, with 10 frames between them, to get back to
		// the world.
		UICamera.SimulateClick(GameObject.Find("CloseStrap"));
		EngineHost.Run(10);
		UICamera.SimulateClick(GameObject.Find("CloseStrap"));
		Assert.True(EngineHost.RunUntil(Duel.NotingEffects(effects, () => effects.Contains("FX_swordUpgrade")), 60));
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Empty(exceptions);
	}

	static void Tap(Transform button)
	{
		UICamera.SimulateClick(button.gameObject);
		EngineHost.Run(3);
	}

	[Fact]
	public void EffectWithoutAPathForTheDevicePresetIsNotSpawned()
	{
		Isolated.Run(typeof(EffectsTest), nameof(EffectSkippedOnWeakPreset));
	}

	static void EffectSkippedOnWeakPreset()
	{
		Game.Boot();
		// The preset is applied after boot, so effect lookups use the SUPER_LOW paths.
		MobileDeviceManager.ApplyPreset(MobileDeviceManager.PresetType.SUPER_LOW);

		// The effect has no path for this preset, so PlayEffect is expected to return null and
		// spawn nothing.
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
		// The shift component is expected to put the LOW shader on the terrain material on this
		// preset and restore the default shader when it is destroyed.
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
		// The ruin's bounds span z 95 to 105; a Distance of 50 scaled by 0.7 gives a switch range
		// of 35.
		lod.LodData.Add(new LodSystemData { HighLevelObj = detailed, LowLevelObj = simple, Distance = 50, LodBounds = new Bounds(new Vector3(0, 0, 100), new Vector3(10, 10, 10)) });

		var zoneLook = new GameObject("ZoneRenderSettings").AddComponent<RenderingSettings>();
		zoneLook.fogEdit = true;
		zoneLook.FogStart = 20;
		zoneLook.FogEnd = 150;
		zoneLook.FogColor = Color.blue;
		zoneLook.multiCullingRangeEdit = true;
		zoneLook.multiRangeCullingSettings = new MultiRangeCullingSettings();

		Transform cam = GameCamera.camera.transform;
		// At z 65 the camera is 30 units from the bounds, inside 35, so the detailed object stays
		// on.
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

		// Execute applies the zone's fog and culling settings; the 3 frames let them take effect.
		zoneLook.Execute();
		EngineHost.Run(3);
		Assert.True(RenderSettings.fog);
		// Both fog distances are scaled by 0.8: the end 150 gives 120 and the start 20 gives 16.
		Assert.Equal(120f, RenderSettings.fogEndDistance, 3);
		Assert.Equal(16f, RenderSettings.fogStartDistance, 3);
		Assert.Equal(Color.blue, GameCamera.camera.backgroundColor);
		// The shader global keeps the unscaled end, 150, and the span from start to end, 150 - 20
		// = 130.
		Assert.Equal(new Vector4(150, 130, 0, 0), Shader.GetGlobalVector("_FogParams"));
		Assert.Equal(50f, GameCamera.camera.layerCullDistances[14], 3);
		Assert.Equal(40f, GameCamera.camera.layerCullDistances[17], 3);

		// A look whose fog starts near its end keeps both distances, scaled alike.
		zoneLook.FogStart = 130;
		zoneLook.Execute();
		EngineHost.Run(3);
		Assert.Equal(120f, RenderSettings.fogEndDistance, 3);
		// A start of 130 scaled by 0.8 gives 104, still short of the scaled end of 120.
		Assert.Equal(104f, RenderSettings.fogStartDistance, 3);

		// Leaving the level puts the default shaders back on the shared materials.
		Object.Destroy(shift.gameObject);
		EngineHost.Run(1);
		Assert.Same(full, terrain.shader);
	}

	[Fact]
	public void FogVolumeSettingsSetTheColourTheFogShadersRead()
	{
		Isolated.Run(typeof(RenderingTest), nameof(FogVolumeColour));
	}

	static void FogVolumeColour()
	{
		Game.Boot();
		var settings = new GameObject("VolFog").AddComponent<VolFogSettings>();
		settings.color = Color.red;
		// One frame lets the settings component push its colour to the shader global.
		EngineHost.Run(1);
		// The same global that VolumeFog writes for the fog shaders.
		Assert.Equal((Vector4)Color.red, Shader.GetGlobalVector("_VolFog_Color"));
	}

	[Fact]
	public void LowQualityBlurKeepsTheFrameForTheNextFramesGhosting()
	{
		Isolated.Run(typeof(RenderingTest), nameof(LowQualityGhosting));
	}

	static void LowQualityGhosting()
	{
		Game.Boot();
		var src = new RenderTexture(100, 75, 0);
		var dst = new RenderTexture(100, 75, 0);
		var cam = new GameObject("Shot").AddComponent<Camera>();
		cam.targetTexture = dst;
		// The camera clears its target to solid green, so the frame the blur receives has a known
		// colour.
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.backgroundColor = Color.green;
		cam.Render();

		var effect = new GameObject("Blur");
		// The component is added while the object is inactive, so Unity runs its Awake and
		// OnEnable only after the material is assigned.
		effect.SetActive(false);
		var blur = effect.AddComponent<BlurPostFx>();
		blur.material = new Material(Shader.Find("Hidden/Blur"));
		effect.SetActive(true);
		blur.quality = PostFx.Quality.LOW;
		blur.OnRenderPostFx(src, dst);
		// Switching it off hands its ghost buffer back to the pool: it holds this frame.
		blur.enabled = false;
		// A temporary texture of the same 100 by 75 size is expected to come back as the buffer
		// the blur just released.
		RenderTexture.active = RenderTexture.GetTemporary(100, 75);
		var read = new Texture2D(1, 1);
		read.ReadPixels(new Rect(0, 0, 1, 1), 0, 0);
		Assert.Equal(Color.green, read.GetPixel(0, 0));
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
		// The 512 MB memory size is what moves this device down to SUPER_LOW.
		SystemInfo.systemMemorySize = 512;
		Game.Boot();
		Assert.Equal(MobileDeviceManager.PresetType.SUPER_LOW, MobileDeviceManager.CurrentPresetType);

		var detailed = new GameObject("Tower_High");
		var simple = new GameObject("Tower_Low");
		var lod = new GameObject("Tower").AddComponent<LodSystem>();
		// The bounds sit at z 500 with a Distance of 10, so on other presets the simple object
		// would be the one shown.
		lod.LodData.Add(new LodSystemData { HighLevelObj = detailed, LowLevelObj = simple, Distance = 10, LodBounds = new Bounds(new Vector3(0, 0, 500), Vector3.one) });
		EngineHost.Run(2);

		// Far away, yet the simplified copy is gone to save memory and the detailed one stays.
		Assert.True(simple == null);
		Assert.True(detailed.activeSelf);
	}
}
