using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the shard power visuals: each ShardEffect is switched on by ToggleEffect and switched off
/// in Update once its StayBasedOn rule says so.
/// </summary>
public class ShardParticles : MonoBehaviour {

	#region Enum
	public enum StayBasedOn {
		STAY_BASED_ON_TIME,			// Should stay active for X amount of time
		STAY_BASED_ON_WRATH,		// Stays active if wrath is still active in combat
		STAY_BASED_ON_OVER_HEALTH	// Stays active until the hero health is lower or equal to 100% (over-heal penalty)
	}

	public enum EntireHeroEffect {
		NONE,						// No effect
		PULSATING_GLOW				// When available it will pulsate the whole hero meshes with the color of the effect
	}
	#endregion

	public GameObject mainHero;

	#region Public member variables
	[Tooltip("All avalabe shard effects (only stamina and rage is supported)")]
	public List<ShardEffect> shardEffects = new List<ShardEffect>();

	[HideInInspector]
	public List<bool> hasInitedPrefabs = new List<bool>();
	#endregion

	void Start () {
		// One flag per effect, so the effect list must not grow or shrink after Start or the
		// indices in ToggleEffect no longer line up.
		for(int i=0; i<shardEffects.Count; i++)
		{
			hasInitedPrefabs.Add(false);
		}
	}

	void Update () 
	{
		// There are some ageless shard power which starts playing at 1 second - Counted as NOT working
		// This will stop those effects and move them to zero
		if(Time.timeSinceLevelLoad < 1.3f)
		{
			// For roughly the first 1.3 seconds of a level, every playing particle is stopped and
			// cleared each frame, even when its effect is active.
			for(int i=0; i<shardEffects.Count; i++)
			{
				for(int j=0; j<shardEffects[i].particles.Count; j++)
				{
					if(shardEffects[i].particles[j].isPlaying)
					{
						// Stop(true) and Clear(true) also reach child systems, so nothing that is
						// already emitted stays on screen.
						shardEffects[i].particles[j].Stop(true);
						shardEffects[i].particles[j].Clear(true);
					}
				}			
			}				
		}		

		// (* Loop Effects *)
		for(int i=0; i<shardEffects.Count; i++)
		{	
			// Play?
			if(shardEffects[i].isActive)
			{
				// Adjust bool per list to find out what to do if stamina or rage
				shardEffects[i].remainingDuration -= Time.deltaTime;
				// Each branch overwrites stopIt, so only the rule chosen by dissableType is
				// checked; remainingDuration still counts down for every type.
				bool stopIt = false;

				// Should base the visual effects on something else than the duration?
				if(shardEffects[i].dissableType == StayBasedOn.STAY_BASED_ON_WRATH)
					// Stop if wrath is not active
					stopIt = !Seltalio.data.CombatManager.IsWrathActive();
				else if(shardEffects[i].dissableType == StayBasedOn.STAY_BASED_ON_TIME)
					// Remaining duration was more than 0?
					stopIt = shardEffects[i].remainingDuration < 0;
				else if(shardEffects[i].dissableType == StayBasedOn.STAY_BASED_ON_OVER_HEALTH)
				{
					// Just stop if we are not in combat (we have overheal and then left combat)
					if(Seltalio.data.CombatManager.isInCombat)
						// Stop if the hero health is higher than 100% health
						stopIt = Seltalio.data.Hero.currentLife <= Seltalio.data.Hero.baseMaxLife;
					else
						stopIt = true;
				}

				// Stop?
				if(stopIt)
				{
					// Remove non-particle effects
					if(shardEffects[i].entireHeroEffect == EntireHeroEffect.PULSATING_GLOW)
					{
						// Setting the glow values to 100, 100, 100 here and to 0, 100, 100 in
						// ToggleEffect is the only difference between turning the pulsating glow
						// off and on.
						GearHeatEffect.SetHeatEffectToMeshes(mainHero, shardEffects[i].entireHeroEffectColor, 100, 100, 100);
					}

					// Hide objects
					for(int o=0; o<shardEffects[i].objects.Count; o++)
					{
						// This mirrors the SetActive(true) in ToggleEffect and hides the same
						// objects.
						shardEffects[i].objects[o].SetActive(false);
					}

					// Make sure particle stops
					for(int p=0; p<shardEffects[i].particles.Count; p++)
					{
						// Stop() without Clear lets particles that are already emitted fade out on
						// their own.
						shardEffects[i].particles[p].Stop();
					}
	
					// Deactivate?
					if(shardEffects[i].isActive)
						DeactivateEffect(i);			
					
					// We are done..
					shardEffects[i].isActive = false;
				}
			}
			else
			{
				// Make sure particle stops
				for(int p=0; p<shardEffects[i].particles.Count; p++)
				{
					// Inactive effects are checked every frame, so a particle started from
					// somewhere else is stopped again.
					if(shardEffects[i].particles[p].isPlaying)
						shardEffects[i].particles[p].Stop();
				}
			}
		}
	}

	// Actives the shard particle with a specific effect id (this matches the effect list item)
	public void ToggleEffect(string effectId, bool aOnValue, float aDuration)
	{
		// Loop effects
		for(int i=0; i<shardEffects.Count; i++)
		{
			// Found the effect?
			if(effectId == shardEffects[i].effectId)
			{
				// Instantiate the prefabs?
				if(!hasInitedPrefabs[i])
				{
					// We are instantiating the effects..
					hasInitedPrefabs[i] = true;

					// Try to instantiate the prefabs
					for(int l=0; l<shardEffects[i].prefabParticles.Count; l++)
					{
						// Instantiate
						GameObject go = GameObject.Instantiate(shardEffects[i].prefabParticles[l]);	
				
						// Check if its there
						if(go != null)
						{
							// Spawned particles follow rootBone, with offsetFromBone added in the
							// bone's local space.
							go.transform.parent = shardEffects[i].rootBone;
							go.transform.localPosition = Vector3.zero + shardEffects[i].offsetFromBone;
							go.transform.localScale = Vector3.one;

							// Reset rotation and stuff
							if(shardEffects[i].resetRotation)
							{
								go.transform.localRotation = Quaternion.Euler(0, 0, 0);
							}

							#warning Flacky code, might not find the right particle (should be the first item in the list)
							// A root ParticleSystem is added twice, because
							// GetComponentsInChildren also returns the component on the object
							// itself.
							ParticleSystem ps = go.GetComponent<ParticleSystem>();
							ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
							if(ps != null)
								shardEffects[i].particles.Add(ps);
							if(pss!=null)
							{
								for(int k=0; k<pss.Length; k++)
								{
									shardEffects[i].particles.Add(pss[k]);
								}
							}
						}
					}
				}

				// Play entire hero effect?
				if(shardEffects[i].entireHeroEffect == EntireHeroEffect.PULSATING_GLOW)
				{
					Material newAlphaMaterial = null;
					if(shardEffects[i].useMaterial != null)
					{
						// Each call creates a new material copy so the colour can be set without
						// changing the shared asset.
						newAlphaMaterial = Instantiate(shardEffects[i].useMaterial);
						newAlphaMaterial.SetColor(shardEffects[i].colorName, shardEffects[i].entireHeroEffectColor);
					}
					GearHeatEffect.SetHeatEffectToMeshes(mainHero, shardEffects[i].entireHeroEffectColor, 0, 100, 100, newAlphaMaterial);
				}

				// Show gameobjects
				for(int o=0; o<shardEffects[i].objects.Count; o++)
				{
					shardEffects[i].objects[o].SetActive(true);
				}

				// Make sure particle is playing
				for(int p=0; p<shardEffects[i].particles.Count; p++)
				{
					// Playing only when not already playing avoids restarting emission when the
					// same effect is toggled again.
					if(!shardEffects[i].particles[p].isPlaying)
						shardEffects[i].particles[p].Play();
				}

				// Activate?
				if(!shardEffects[i].isActive)
					ActivateEffect(i);

				// No we are on and the remaining duration is preset
				shardEffects[i].isActive = true;
				// A false aOnValue gives a duration of 0, so an effect that uses the time rule is
				// stopped on the next Update.
				shardEffects[i].remainingDuration = aOnValue? aDuration : 0;
			}
		}
	}

	#region Private member functions
	/// <summary>
	/// Runs only when an effect goes from off to on. An empty string leaves the current
	/// EffectManager setting as it is.
	/// </summary>
	void ActivateEffect(int aIndex)
	{
		if(shardEffects[aIndex].wrathEnding != string.Empty)
			Singleton<EffectManager>.GetInstance.SetWrathEnding(shardEffects[aIndex].wrathEnding);

		if(shardEffects[aIndex].wrathPreHit != string.Empty)
			Singleton<EffectManager>.GetInstance.SetPreHitEffect(shardEffects[aIndex].wrathPreHit);
		
		if(Seltalio.data.CombatManager.currentEnemy != null)
		{
			// Wanderer enemies get the small spark. Every other type gets the large one, and
			// without a current enemy neither is set.
			if(Seltalio.data.CombatManager.currentEnemy.type == Seltalio.data.EnemyData.EnemyType.Wanderer)
			{
				if(shardEffects[aIndex].sparkSmall != string.Empty)
					Singleton<EffectManager>.GetInstance.SetHitEffect(shardEffects[aIndex].sparkSmall);
			}
			else
			{
				if(shardEffects[aIndex].sparkLarge != string.Empty)
					Singleton<EffectManager>.GetInstance.SetHitEffect(shardEffects[aIndex].sparkLarge);
			}			
		}
	}

	/// <summary>
	/// Puts back the default wrath effects, but only for the kinds of effect that this entry
	/// replaced.
	/// </summary>
	void DeactivateEffect(int aIndex)
	{
		if(shardEffects[aIndex].wrathPreHit != string.Empty)
			Singleton<EffectManager>.GetInstance.SetPreHitEffect("Wrath_PreHitEffect");

		if(shardEffects[aIndex].sparkSmall != string.Empty || shardEffects[aIndex].sparkLarge != string.Empty)
			Singleton<EffectManager>.GetInstance.SetHitEffect("Wrath_HitEffect");		
	}
	#endregion

	#region Inner classes
	[System.Serializable]
	public class ShardEffect
	{
		// These will be instantiated and added to the list on runtime
		public List<GameObject> objects = new List<GameObject>();
		/// <summary>
		/// Filled at runtime by ToggleEffect from prefabParticles, in addition to any systems
		/// assigned in the inspector.
		/// </summary>
		public List<ParticleSystem> particles = new List<ParticleSystem>();

		/// <summary>
		/// Compared with == in ToggleEffect, so it must match exactly; every entry with the same id
		/// is toggled.
		/// </summary>
		public string effectId = string.Empty;

		// Should the effect stay based on diffrent stuff than just time
		public StayBasedOn dissableType;

		public EntireHeroEffect entireHeroEffect;
	
		[HideInInspector]
		public bool isActive = false;

		// What color should the effect have
		[Tooltip("Entire Hero Effect Color")]
		public Color entireHeroEffectColor = Color.white;
		[Tooltip("If this is null it will use the default material")]
		public Material useMaterial;
		[Tooltip("Name for the color variable in the shader")]
		public string colorName;
		
		// Attach positions for look-at-camera prefab
		public Transform rootBone;
		public Vector3 offsetFromBone;

		// Some extra effects
		public string wrathPreHit;
		public string wrathEnding;
		public string sparkSmall;
		public string sparkLarge;

		public bool resetRotation;

		// Instantiates from prefabs when needed.
		// And, adds to the particles list
		[Tooltip("Instantiates from prefabs when needed.\nAnd, adds to the particles list")]
		public List<GameObject> prefabParticles = new List<GameObject>();

		// Time until this particle will fadeout if stayBasedOnTime is used,
		// If stayBasedOnTime is false this value will be ignored
		// This will be preserved if the item is just toggled on and off (no new duration)
		[HideInInspector]
		public float remainingDuration;
	}
	#endregion
}
