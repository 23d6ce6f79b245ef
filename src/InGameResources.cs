/*
 * Gives other code a lazily found InGameResources instance that survives scene loads and holds
 * HeroOnHitEffect, and on Start passes itself to EffectPackage.PoolEffects.
 */
using UnityEngine;
using Seltalio.data;


public class InGameResources : MonoBehaviour {

	public GameObject HeroOnHitEffect;

	static private InGameResources _instance;

	public static InGameResources instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(InGameResources)) as InGameResources;
					
				if (_instance != null) {
					DontDestroyOnLoad (_instance.gameObject);
				}
			}
			
			return _instance;
		}
	}

	void Start () {
		EffectPackage.PoolEffects (this);
	}
	
	void Update () {
	
	}
}
