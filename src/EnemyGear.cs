/*
 * Tracks an enemy's armor pieces, chooses which ones are worn, and breaks them as damage lands.
 * Static flags shared by every EnemyGear value pick one of two modes. In directional mode, a swipe
 * damages pieces at fixed body locations and spills reduced damage to the next location. In
 * HP-based mode, each worn piece gets a health threshold and breaks once the enemy's health falls
 * below it. TryInit must run before SetUpGear or DamageGear because it creates the working lists.
 * SetUpGear then activates pieces and returns their indices as a '|'-separated string that can be
 * passed back in to rebuild the same set. InitMaterials, ResetDissolve and DestroyMaterials manage
 * each piece's original material.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.Common.Extensions;

[System.Serializable]
public struct EnemyGear{

	[System.Serializable]
	public class EnemyGearPice{
		/// <summary>
		/// The active state of this object marks the piece as worn or broken, and every damage path
		/// checks it.
		/// </summary>
		public GameObject myArmor;
		[HideInInspector]
		public Material originalMaterial;
		public float myTotalHp = 100;
		public bool myCanBeDestroyed = true;
		public EnemyGearLocation gearPosition = EnemyGearLocation.CHEST;

		/// <summary>
		/// Reset to myTotalHp whenever SetUpGear selects the piece. Directional damage subtracts
		/// from it and breaks the piece once the value drops below zero.
		/// </summary>
		public float myCurrentHp = 100;
	}

	[System.Serializable]
	public enum EnemyGearLocation
	{
		LEFT_ARM,
		RIGHT_ARM,
		LEFT_LOWER_ARM,
		RIGHT_LOWER_ARM,
		LEFT_SHOULDER,
		RIGHT_SHOULDER,
		LEFT_LEG,
		RIGHT_LEG,
		HEAD,
		CHEST,
		BACK,
		/// <summary>
		/// LEFT_LOWER_ARM, RIGHT_LOWER_ARM and UNDEFINED are absent from the order array in
		/// SortArmorToDestroy, so HP-based mode drops pieces at those locations from armorInUse.
		/// </summary>
		UNDEFINED
	}

	public List<EnemyGearPice> myArmorPices;
	/// <summary>
	/// The count-based SetUpGear always activates these pieces. The coverage-based overload puts
	/// them in the random pool under indices myArmorPices.Count + i.
	/// </summary>
	public List<EnemyGearPice> myArmorMustHavePices;

	/// <summary>
	/// Static, so the chosen mode and effect options apply to every EnemyGear at once.
	/// </summary>
	private static bool myDamageDirectionalBased;
	private static bool myDamageHpBased;
	private static bool myShowFlashOnAllPices;
	private static bool myUseHeatEffect;
	private static bool myHeatBasedOnHp;

	/// <summary>
	/// Health thresholds, one per armorInUse entry at the same index, in falling order.
	/// </summary>
	private List<float> destroyArmorMarkers;
	/// <summary>
	/// Pieces tracked for HP-based breaking; the random selection branches empty it in directional
	/// mode.
	/// </summary>
	private List<EnemyGearPice> armorInUse;
	/// <summary>
	/// Pieces already broken in HP-based mode, so each piece breaks and sparks only once.
	/// </summary>
	private List<EnemyGearPice> destroyedArmor;
	/// <summary>
	/// EnemyGear is a struct, so a copy carries its own flag and list references, while the list
	/// objects themselves are shared with the original.
	/// </summary>
	private bool hasInited;

	/// <summary>
	/// Tint passed to the heat effect on damaged pieces.
	/// </summary>
	private static readonly Color damagedColor = new Color(0.69f, 0.1f, 0.074f, 1f);

	// Pick one or the other

	public static bool IsUsingDirectionDestruction()
	{
		return myDamageDirectionalBased;
	}

	/// <summary>
	/// Setting one mode clears the other, so exactly one mode is active.
	/// </summary>
	public static void UseDirectionDestruction()
	{
		myDamageDirectionalBased = true;
		myDamageHpBased = false;
	}

	public static void UseHpDestruction()
	{
		myDamageDirectionalBased = false;
		myDamageHpBased = true;
	}

	// Heat Effect ability

	public static bool IsUsingHeat()
	{
		return myUseHeatEffect;
	}

	public static void UseHeatEffect(bool aFlag)
	{
		myUseHeatEffect = aFlag;
	}

	public static bool IsUsingHeatHpBased()
	{
		return myHeatBasedOnHp;
	}

	public static void UseHeatEffectHpBased(bool aFlag)
	{
		myHeatBasedOnHp = aFlag;
	}

	public static void ShowFlashEffectOnAllArmor(bool aFlashFlag)
	{
		myShowFlashOnAllPices = aFlashFlag;
	}

	public static bool ShowingFlashEffectOnAllArmor()
	{
		return myShowFlashOnAllPices;
	}


	// Core class functionality

	public void TryInit()
	{
		if(!hasInited)
		{
			hasInited = true;
			// If neither mode or both modes were chosen, falls back to HP-based breaking with
			// flashes on all pieces and no heat effect. This check runs only on this value's first
			// TryInit.
			if (myDamageDirectionalBased == myDamageHpBased)
			{
				myDamageDirectionalBased = false;
				myDamageHpBased = true;
				myShowFlashOnAllPices = true;
				myUseHeatEffect = false;
				myHeatBasedOnHp = false;
			}
			destroyArmorMarkers = new List<float>();
			armorInUse = new List<EnemyGearPice>();
			destroyedArmor = new List<EnemyGearPice>();
		}
		// Later calls only empty the lists, which readies them for a new SetUpGear.
		destroyArmorMarkers.Clear();
		armorInUse.Clear();
		destroyedArmor.Clear();
	}
	
	public void InitMaterials()
	{			
		for (int i = 0; i < myArmorPices.Count; ++i)
		{
			// Reading Renderer.material gives this renderer its own material instance; storing it
			// lets ResetDissolve restore it and DestroyMaterials free it.
			myArmorPices[i].originalMaterial = myArmorPices[i].myArmor.GetComponent<Renderer>().material;
		}
		
		for (int i = 0; i < myArmorMustHavePices.Count; ++i)
		{
			myArmorMustHavePices[i].originalMaterial = myArmorMustHavePices[i].myArmor.GetComponent<Renderer>().material;
		}
	}

	public void DestroyMaterials()
	{			
		for (int i = 0; i < myArmorPices.Count; ++i)
		{
			UnityEngine.Object.Destroy(myArmorPices[i].originalMaterial);
		}
		
		for (int i = 0; i < myArmorMustHavePices.Count; ++i)
		{
			UnityEngine.Object.Destroy(myArmorMustHavePices[i].originalMaterial);
		}
	}
	
	/// <summary>
	/// Puts each piece back on its stored material and removes both dissolve components, skipping
	/// entries whose object is missing.
	/// </summary>
	public void ResetDissolve()
	{
		for (int i = 0; i < myArmorPices.Count; ++i)
		{
			if (myArmorPices[i].myArmor != null)
			{
				// Reset material
				myArmorPices[i].myArmor.GetComponent<Renderer>().sharedMaterial = myArmorPices[i].originalMaterial;
				
				// Remove dissolving script
				DisolvingScript disScript = myArmorPices[i].myArmor.GetComponent<DisolvingScript>();
				if (disScript != null)
				{
					UnityEngine.Object.Destroy(disScript);
				}

				FadeInDisolvingScript fadeScript = myArmorPices[i].myArmor.GetComponent<FadeInDisolvingScript>();
				if (fadeScript != null)
				{
					UnityEngine.Object.Destroy(fadeScript);
				}
			}
		}

		for (int i = 0; i < myArmorMustHavePices.Count; ++i)
		{
			if (myArmorMustHavePices[i].myArmor != null)
			{
				// Reset material
				myArmorMustHavePices[i].myArmor.GetComponent<Renderer>().sharedMaterial = myArmorMustHavePices[i].originalMaterial;
				
				// Remove dissolving script
				DisolvingScript disScript = myArmorMustHavePices[i].myArmor.GetComponent<DisolvingScript>();
				if (disScript != null)
				{
					UnityEngine.Object.Destroy(disScript);
				}
				
				FadeInDisolvingScript fadeScript = myArmorMustHavePices[i].myArmor.GetComponent<FadeInDisolvingScript>();
				if (fadeScript != null)
				{
					UnityEngine.Object.Destroy(fadeScript);
				}
			}
		}
	}
	
	/// <summary>
	/// SetUpGear only activates pieces and never hides unselected ones, so any hiding has to happen
	/// here.
	/// </summary>
	public void DeactivateGear()
	{
		for (int i = 0; i < myArmorPices.Count; ++i)
		{
			myArmorPices[i].myArmor.SetActive(false);
		}
		
		for (int i = 0; i < myArmorMustHavePices.Count; ++i)
		{
			myArmorMustHavePices[i].myArmor.SetActive(false);
		}
	}

	/// <summary>
	/// Picks optional pieces from a saved index string or at random, always adds every must-have
	/// piece, and returns the optional choice as a string. For example, "0|2" with four optional
	/// pieces activates pieces 0 and 2 and returns "0|2" unchanged. Tokens that fail to parse or
	/// fall out of range are skipped.
	/// </summary>
	public string SetUpGear(float maxHp, int armorToUse, int armorCompletion, string specificArmor)
	{
		destroyedArmor.Clear();
		destroyArmorMarkers.Clear();
		string specificArmorList = specificArmor;

		// An empty string selects random armor; any other string is read as a saved selection.
		if (specificArmor != string.Empty)
		{
			string[] splitArray = specificArmor.Split(new char[] {'|'});
			for (int i = 0; i < splitArray.Length; ++i)
			{
				int value = -1;
				if (int.TryParse(splitArray[i], out value))
				{
					if (value >= 0 && value < myArmorPices.Count)
					{
						myArmorPices[value].myCurrentHp = myArmorPices[value].myTotalHp;
						myArmorPices[value].myArmor.SetActive(true);
						if (!armorInUse.Contains(myArmorPices[value]))
						{
							armorInUse.Add(myArmorPices[value]);
						}
					}
				}
			}
		}

		else
		{
			// A negative count becomes a random value from 0 to Count-1; any other count is capped
			// at Count-1. With 5 pieces, 7 becomes 4.
			armorCompletion = RandomClamp(0, myArmorPices.Count, armorCompletion);

			List<int> possibleGear = new List<int>();
			for (int i = 0; i < myArmorPices.Count; ++i)
			{
				possibleGear.Add(i);
			}
			possibleGear.Shuffle();
			// The loop takes indices from the front of the shuffled list and removes them, so each
			// piece is picked at most once.
			while (armorCompletion > 0 && possibleGear.Count > 0)
			{
				myArmorPices[possibleGear[0]].myCurrentHp = myArmorPices[possibleGear[0]].myTotalHp;
				myArmorPices[possibleGear[0]].myArmor.SetActive(true);
				if (!armorInUse.Contains(myArmorPices[possibleGear[0]]))
				{
					armorInUse.Add(myArmorPices[possibleGear[0]]);
				}

				// A '|' is added only before the second and later entries, so picks 3 then 1 give
				// "3|1", the same form the method reads back.
				specificArmorList += (specificArmorList.Length != 0) ? "|" : string.Empty;
				specificArmorList += possibleGear[0];
				possibleGear.RemoveAt(0);
				--armorCompletion;
			}
		}

		// Must-have pieces are worn in every case and are never written to the returned string.
		for(int i = 0; i < myArmorMustHavePices.Count; ++i)
		{
			myArmorMustHavePices[i].myArmor.SetActive(true);
			if (!armorInUse.Contains(myArmorMustHavePices[i]))
			{
				armorInUse.Add(myArmorMustHavePices[i]);
			}
		}
	
		if(myDamageHpBased)
		{
			SortArmorToDestroy(maxHp);
		}
		else
		{
			// Directional mode resolves damage by location, so the list of tracked pieces is
			// dropped.
			armorInUse.Clear();
		}

		return specificArmorList;
	}

	/// <summary>
	/// Uses one index space over both lists, with must-have pieces at myArmorPices.Count + i, so
	/// they can be left out and are recorded in the returned string. With 4 optional and 2
	/// must-have pieces, index 5 means myArmorMustHavePices[1].
	/// </summary>
	public string SetUpGear(float maxHp, float armorCoverage, string specificArmor)
	{
		destroyedArmor.Clear();
		destroyArmorMarkers.Clear();
		string specificArmorList = specificArmor;
		if (specificArmor != string.Empty)
		{
			string[] splitArray = specificArmor.Split(new char[] {'|'});
			for (int i = 0; i < splitArray.Length; ++i)
			{
				int value = -1;
				if (int.TryParse(splitArray[i], out value))
				{
					if (value >= 0 && value < myArmorPices.Count)
					{
						
						myArmorPices[value].myCurrentHp = myArmorPices[value].myTotalHp;
						myArmorPices[value].myArmor.SetActive(true);
						if (!armorInUse.Contains(myArmorPices[value]))
						{
							armorInUse.Add(myArmorPices[value]);
						}
					}
					else if (value >= myArmorPices.Count && value - myArmorPices.Count < myArmorMustHavePices.Count)
					{
						
						myArmorMustHavePices[value - myArmorPices.Count].myCurrentHp = myArmorMustHavePices[value - myArmorPices.Count].myTotalHp;
						myArmorMustHavePices[value - myArmorPices.Count].myArmor.SetActive(true);
						if (!armorInUse.Contains(myArmorMustHavePices[value - myArmorPices.Count]))
						{
							armorInUse.Add(myArmorMustHavePices[value - myArmorPices.Count]);
						}
					}
				}
				
			}
			
			if(myDamageHpBased)
			{
				SortArmorToDestroy(maxHp);
			}
		}
		else
		{
			// The cast truncates: a coverage of 0.4 over 6 pieces gives (int)2.4 = 2, and a
			// coverage of 1 or more selects every piece.
			int armorToUse = (int)((myArmorPices.Count + myArmorMustHavePices.Count) * armorCoverage);
			List<int> possibleGear = new List<int>();
			for (int i = 0; i < myArmorPices.Count; ++i)
			{
				possibleGear.Add(i);
			}
			
			for (int i = 0; i < myArmorMustHavePices.Count; ++i)
			{
				possibleGear.Add(myArmorPices.Count + i);
			}
			
			possibleGear.Shuffle();
			
			while (armorToUse > 0 && possibleGear.Count > 0)
			{
				if (possibleGear[0] >= myArmorPices.Count)
				{
					myArmorMustHavePices[possibleGear[0] - myArmorPices.Count].myCurrentHp = myArmorMustHavePices[possibleGear[0] - myArmorPices.Count].myTotalHp;
					myArmorMustHavePices[possibleGear[0] - myArmorPices.Count].myArmor.SetActive(true);
					if (!armorInUse.Contains(myArmorMustHavePices[possibleGear[0] - myArmorPices.Count]))
					{
						armorInUse.Add(myArmorMustHavePices[possibleGear[0] - myArmorPices.Count]);
					}	

					specificArmorList += (specificArmorList.Length != 0) ? "|" : string.Empty;
					specificArmorList += possibleGear[0];
					possibleGear.RemoveAt(0);
					--armorToUse;
				}
				else
				{
					myArmorPices[possibleGear[0]].myCurrentHp = myArmorPices[possibleGear[0]].myTotalHp;
					myArmorPices[possibleGear[0]].myArmor.SetActive(true);
					if (!armorInUse.Contains(myArmorPices[possibleGear[0]]))
					{
						armorInUse.Add(myArmorPices[possibleGear[0]]);
					}	

					specificArmorList += (specificArmorList.Length != 0) ? "|" : string.Empty;
					specificArmorList += possibleGear[0];
					possibleGear.RemoveAt(0);
					--armorToUse;
				}					
			}
			
			if(myDamageHpBased)
			{			
				SortArmorToDestroy(maxHp);
			}
			else
			{
				armorInUse.Clear();
			}
		}
		return specificArmorList;
	}

	public void DamageGear(float damage, float currentHealth, GlobalSwipeDirHelper.SwipeDir swipeDirection)
	{

		// When flashes are not shown on all pieces, flash effects are stripped from every piece
		// before the damage is applied.
		if(!myShowFlashOnAllPices)
		{
			for (int i = 0; i < myArmorPices.Count; ++i)
			{
				FlashEffectMesh.RemoveFlashEffectFromRenderers(myArmorPices[i].myArmor);
			}
			
			for (int i = 0; i < myArmorMustHavePices.Count; ++i)
			{
				FlashEffectMesh.RemoveFlashEffectFromRenderers(myArmorMustHavePices[i].myArmor);
			}
		}

		if(myDamageDirectionalBased)
		{
			// Each call does nothing unless its direction matches, so at most one chain runs per
			// hit. A downward swipe of 40 sends 40 to HEAD and then 10 to CHEST; if HEAD has no
			// eligible piece, CHEST takes the full 40.
			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN,
			                      damage,
			                      damage / 4.0f,
			                      EnemyGear.EnemyGearLocation.HEAD,
			                      EnemyGear.EnemyGearLocation.CHEST);

			// Three-location chains give the last location a sixteenth, so 32 damage splits into
			// 32, 8 and 2.
			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT,
			                      damage,
			                      damage / 4.0f,
			                      damage / 16.0f,
			                      EnemyGear.EnemyGearLocation.RIGHT_ARM,
			                      EnemyGear.EnemyGearLocation.RIGHT_LOWER_ARM,
			                      EnemyGear.EnemyGearLocation.CHEST);

			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT,
			                      damage,
			                      damage / 4.0f,
			                      damage / 16.0f,
			                      EnemyGear.EnemyGearLocation.LEFT_ARM,
			                      EnemyGear.EnemyGearLocation.LEFT_LOWER_ARM,
			                      EnemyGear.EnemyGearLocation.CHEST);

			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN,
			                      damage,
			                      damage / 4.0f,
			                      damage / 16.0f,
			                      EnemyGear.EnemyGearLocation.LEFT_SHOULDER,
			                      EnemyGear.EnemyGearLocation.CHEST,
			                      EnemyGear.EnemyGearLocation.RIGHT_LEG);

			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN,
			                      damage,
			                      damage / 4.0f,
			                      damage / 16.0f,
			                      EnemyGear.EnemyGearLocation.RIGHT_SHOULDER,
			                      EnemyGear.EnemyGearLocation.CHEST,
			                      EnemyGear.EnemyGearLocation.LEFT_LEG);

			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP,
			                      damage,
			                      damage / 4.0f,
			                      damage / 16.0f,
			                      EnemyGear.EnemyGearLocation.RIGHT_LEG,
			                      EnemyGear.EnemyGearLocation.CHEST,
			                      EnemyGear.EnemyGearLocation.LEFT_SHOULDER);

			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP,
			                      damage,
			                      damage / 4.0f,
			                      damage / 16.0f,
			                      EnemyGear.EnemyGearLocation.LEFT_LEG,
			                      EnemyGear.EnemyGearLocation.CHEST,
			                      EnemyGear.EnemyGearLocation.RIGHT_SHOULDER);

			DamageSectionAndExtra(swipeDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_UP,
			                      damage,
			                      damage / 4.0f,
			                      EnemyGear.EnemyGearLocation.CHEST,
			                      EnemyGear.EnemyGearLocation.HEAD);
		}

		else if (myDamageHpBased)
		{
			// HP-based mode ignores the swipe direction and compares the enemy's current health
			// against each piece's threshold.
			TryDestroyArmor(currentHealth, damage);
		}
	}

	/// <summary>
	/// Plays the break spark and sound at every piece still worn, without deactivating any. In
	/// HP-based mode that means pieces in armorInUse not yet broken; in directional mode it means
	/// active pieces.
	/// </summary>
	public void PlayArmorEffect()
	{
		if (myDamageHpBased)
		{
			for(int i = 0; i < armorInUse.Count; ++i)
			{
				if (!destroyedArmor.Contains(armorInUse[i]))
				{
					SkinnedMeshRenderer armorRenderer = armorInUse[i].myArmor.GetComponent<SkinnedMeshRenderer>();
					Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", armorRenderer.rootBone.position, false);
					Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ARMOR_BREAKING, true, false );
				}
			}
		}

		else if (myDamageDirectionalBased)
		{
			for (int i = 0; i < myArmorPices.Count; ++i)
			{
				if (myArmorPices[i].myArmor.activeInHierarchy)
				{
					SkinnedMeshRenderer armorRenderer = myArmorPices[i].myArmor.GetComponent<SkinnedMeshRenderer>();
					Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", armorRenderer.rootBone.position, false);
					Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ARMOR_BREAKING, true, false );
				}
			}
			
			for (int i = 0; i < myArmorMustHavePices.Count; ++i)
			{
				if (myArmorMustHavePices[i].myArmor.activeInHierarchy)
				{
					SkinnedMeshRenderer armorRenderer = myArmorMustHavePices[i].myArmor.GetComponent<SkinnedMeshRenderer>();
					Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", armorRenderer.rootBone.position, false);
					Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ARMOR_BREAKING, true, false );
				}
			}
		}
	}

	// Helper methods Directional Based

	private void DamageSectionAndExtra(bool doDamage, float damage, float secondaryDamage,
	                                   EnemyGear.EnemyGearLocation mainLocation,
	                                   EnemyGear.EnemyGearLocation secondaryLocation)
	{
		// Reduced damage moves on to the secondary location only when the main location had an
		// eligible piece. Otherwise the secondary location absorbs the full damage.
		if (doDamage)
		{
			if (DamageSection(mainLocation, damage, 1f))
			{
				DamageSection(secondaryLocation, secondaryDamage, 0.5f);
			}
			else
			{
				DamageSection(secondaryLocation, damage, 1f);
			}
		}
	}

	private void DamageSectionAndExtra(bool doDamage, float damage, float secondaryDamage, float tertiaryDamage,
	                                   EnemyGear.EnemyGearLocation mainLocation,
	                                   EnemyGear.EnemyGearLocation secondaryLocation,
	                                   EnemyGear.EnemyGearLocation tertiaryLocation)
	{
		// The first location with an eligible piece takes the full damage. Each later location
		// gets the next reduced amount only if the hit before it landed.
		if (doDamage)
		{
			if (DamageSection(mainLocation, damage, 1f))
			{
				if(DamageSection(secondaryLocation, secondaryDamage, 0.5f))
				{
					DamageSection(tertiaryLocation, tertiaryDamage, 0.2f);
				}
			}
			else if(DamageSection(secondaryLocation, damage, 1f))
			{
				DamageSection(tertiaryLocation, secondaryDamage, 0.5f);
			}	
			else
			{
				DamageSection(tertiaryLocation, damage, 1f);
			}
		}
	}

	/// <summary>
	/// Damages the first matching piece that is active and can be destroyed, searching optional
	/// pieces before must-have ones, and returns whether one was found. A piece breaks only when
	/// its HP goes below zero, so a piece with 100 HP that takes exactly 100 damage is left at 0
	/// and stays worn.
	/// </summary>
	private bool DamageSection(EnemyGear.EnemyGearLocation location, float damage, float colorStrength)
	{
		for (int i = 0; i < myArmorPices.Count; ++i)
		{
			if (myArmorPices[i].gearPosition == location && myArmorPices[i].myArmor.activeSelf && myArmorPices[i].myCanBeDestroyed)
			{
				myArmorPices[i].myCurrentHp -= damage;
				if(myArmorPices[i].myCurrentHp < 0.0f)
				{
					SkinnedMeshRenderer armorRenderer = myArmorPices[i].myArmor.GetComponent<SkinnedMeshRenderer>();
					Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", armorRenderer.rootBone.position, false);
					Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ARMOR_BREAKING, true, false );
					// Once deactivated, the piece fails the activeSelf test, so later hits pass
					// over it.
					myArmorPices[i].myArmor.SetActive(false);
				}
				else
				{
					UpdateArmorGlow(myArmorPices[i], damage);
				}
				return true;
			}
		}
		for (int i = 0; i < myArmorMustHavePices.Count; ++i)
		{
			if (myArmorMustHavePices[i].gearPosition == location && myArmorMustHavePices[i].myArmor.activeSelf && myArmorMustHavePices[i].myCanBeDestroyed)
			{
				myArmorMustHavePices[i].myCurrentHp -= damage;
				if(myArmorMustHavePices[i].myCurrentHp < 0.0f)
				{
					SkinnedMeshRenderer armorRenderer = myArmorMustHavePices[i].myArmor.GetComponent<SkinnedMeshRenderer>();
					Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", armorRenderer.rootBone.position, false);
					Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ARMOR_BREAKING, true, false );
					myArmorMustHavePices[i].myArmor.SetActive(false);
				}
				else
				{
					UpdateArmorGlow(myArmorMustHavePices[i], damage);
				}

				return true;
			}
		}
		return false;
	}

	// Helper methods HpBased

	private void TryDestroyArmor(float health, float damage)
	{
		// Index of the first piece not yet broken; only that piece gets the heat glow while its
		// threshold is still above health.
		int lastArmorDamaged = -1;

		if(destroyArmorMarkers != null)
		{
			for (int i = 0; i < destroyArmorMarkers.Count; ++i)
			{
				// armorInUse and destroyArmorMarkers line up by index, as SortArmorToDestroy
				// builds them together.
				if(!destroyedArmor.Contains(armorInUse[i]))
				{
					lastArmorDamaged = i;
					break;
				}
			}		
			for (int i = 0; i < destroyArmorMarkers.Count; ++i)
			{
				// Every piece whose threshold is above current health breaks in this call, so one
				// large hit can break several pieces.
				if (destroyArmorMarkers[i] > health)
				{
					if(!destroyedArmor.Contains(armorInUse[i]))
					{
						SkinnedMeshRenderer armorRenderer = armorInUse[i].myArmor.GetComponent<SkinnedMeshRenderer>();
						Singleton<EffectManager>.GetInstance.PlayEffect("ArmorBreakSpark", armorRenderer.rootBone.position, false);
						Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ARMOR_BREAKING, true, false );
						destroyedArmor.Add(armorInUse[i]);
						armorInUse[i].myArmor.SetActive(false);

					}
				}
				else if (lastArmorDamaged == i)
				{
					UpdateArmorGlow(armorInUse[i], damage);
				}
			}
		}
	}

	// Helper methods general
	
	private int RandomClamp(int minValue, int maxValue, int testValue)
	{
		// A negative value draws System.Random.Next(min, max), whose upper bound is exclusive; any
		// other value is capped at maxValue - 1. With maxValue 0, the result is -1, which the
		// caller's while loop treats as no pieces.
		int result = testValue;
		if (testValue < minValue)
		{
			result = new System.Random().Next(minValue, maxValue);
		}
		else
		{	
			result = Mathf.Min(testValue, maxValue - 1);
		}
		return result;
	}

	private void SortArmorToDestroy(float maxHp)
	{
		List<EnemyGearPice> result = new List<EnemyGearPice>();
		EnemyGearLocation[] order =
			new EnemyGearLocation[]
		{
			EnemyGearLocation.LEFT_ARM,
			EnemyGearLocation.RIGHT_ARM,
			EnemyGearLocation.LEFT_SHOULDER,
			EnemyGearLocation.RIGHT_SHOULDER,
			EnemyGearLocation.LEFT_LEG,
			EnemyGearLocation.RIGHT_LEG,
			EnemyGearLocation.BACK,
			EnemyGearLocation.HEAD,
			EnemyGearLocation.CHEST,
		};

		// Add relative randomness
		armorInUse.Shuffle();

		// Order the armor to oder defined by list above
		for (int i = 0; i < armorInUse.Count; ++i)
		{
			// The outer loop runs over the shuffled pieces, so result keeps that shuffled order
			// and only drops pieces whose location is absent from the order array.
			for (int j = 0; j < order.Length; ++j)
			{
				if (armorInUse[i].gearPosition == order[j])
				{
					result.Add(armorInUse[i]);
				}
			}
		}
		// Replaces the list reference held by this value only.
		armorInUse = result;


		// Damage marker for each particular piece based of hitpoints
		float firstMark = maxHp / 10.0f;
		// With maxHp 100, firstMark is 10, startMark 30 and lastMark 50. Three pieces get
		// thresholds 50, 40 and 30, and the values fall from half of maxHp toward one fifth
		// without reaching it.
		float startMark = firstMark * 3.0f;
		float lastMark = firstMark*5.0f;
		float totalArmor = armorInUse.Count;
		for (int i = 0; i < armorInUse.Count; ++i)
		{
			destroyArmorMarkers.Add(lastMark - (startMark / totalArmor) * i);
		}
	}

	/// <summary>
	/// Glows only active pieces, and only while the heat effect is on. The additive call passes
	/// this hit's damage, while the HP-based call passes the total damage taken so far, myTotalHp -
	/// myCurrentHp.
	/// </summary>
	private void UpdateArmorGlow(EnemyGearPice armorPice, float damage)
	{

		if(myUseHeatEffect && armorPice.myArmor.activeSelf)
		{
			if(!myHeatBasedOnHp)
			{
				GearHeatEffect.AddHeatEffectToRenderers(armorPice.myArmor, damagedColor, 10.0f, damage,
				                                    armorPice.myTotalHp);
			}
			else
			{
				GearHeatEffect.SetHeatEffectToRenderers(armorPice.myArmor, damagedColor, 0.0f, armorPice.myTotalHp - armorPice.myCurrentHp,
				                                    armorPice.myTotalHp);
			}

		}

	}
}
