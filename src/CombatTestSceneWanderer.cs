/*
 * Prepares a combat test scene in two steps: Awake caps shader LOD at 400, gets or adds a
 * WandererTestDemons component and applies the HIGH preset, and Start runs the fake startup,
 * clears two debug flags, sets IsUpperWorld and reapplies the preset.
 */
using UnityEngine;

using Seltalio.data;
using DorteVan.Utility;

using Seltalio;
using DG.Tweening;

using ZoneSystem.Spawn;


using Seltalio.Common.Extensions;

public class CombatTestSceneWanderer:MonoBehaviour
{	
	private WandererTestDemons _testDemonSpawner;
	
	void Awake()
	{
		Shader.globalMaximumLOD = 400;
		
		_testDemonSpawner = GameObjectExtensions.GetOrAdd<WandererTestDemons>(gameObject);
		
		MobileDeviceManager.ApplyPreset(MobileDeviceManager.PresetType.HIGH);
	}
	// Use this for initialization
	void Start()
	{
		StartUp.FakeStartUp();
		
		GameInterface.debugHeroCantDie = false;
		UIInterface.debugUI = false;
		
		Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld = true;
		MobileDeviceManager.ApplyPreset(MobileDeviceManager.PresetType.HIGH);
	}
	// Update is called once per frame
	void Update()
	{}
	
}
