using System.Collections.Generic;
using DorteVan;
using UnityEngine;
using Xunit;

public class EffectsTest
{
	static List<string> CollectErrors()
	{
		var errors = new List<string>();
		Application.logMessageReceived += (c, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(c + "\n" + s); };
		return errors;
	}

	[Fact]
	public void PooledParryEffectAndListedEffectPlayAndExpire()
	{
		Isolated.Run(typeof(EffectsTest), nameof(PooledAndListedEffects));
	}

	static void PooledAndListedEffects()
	{
		Game.Boot();
		var errors = CollectErrors();
		// The master scene carries the in-game resource handler, which pools the listed effects.
		new GameObject("InGameResources").AddComponent<InGameResources>();
		EngineHost.Run(1);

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
		Assert.Empty(errors);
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
