/*
 * Plays the healing effect at the hero whenever a potion is drunk or the player is healed. Every
 * event handler only sets a flag. Update plays the effect once and clears the flag, so several
 * events in one frame give a single effect.
 */
using UnityEngine;

public class HeroEffectsController : MonoBehaviour {

	[HideInInspector]
	public string healingEffect = string.Empty;

	bool spawnPotionEffect = false;

	void Start ()
	{		
		// Kill of if their already exists, if weird effect missing
		Seltalio.data.CombatManager.onPlayerDrinkPotion -= SpawnPotionEffect;
		GameInterface.onPlayerDrinkPotion -= SpawnPotionEffect;


		Seltalio.data.CombatManager.onPlayerDrinkPotion += SpawnPotionEffect;
		GameInterface.onPlayerDrinkPotion += SpawnPotionEffect;
		GameInterface.playerHealed += SpawnPotionEffect;

		if (Seltalio.data.Hero.playerProfile != null && Seltalio.data.Hero.playerProfile.potions != null)
		{
			for (int i = 0; i < Seltalio.data.Hero.playerProfile.potions.Count; i++)
			{
				// Removing before adding leaves one subscription per potion even if Start runs
				// again for the same potions.
				Seltalio.data.Hero.playerProfile.potions[i].onPotionConsumed -= SpawnPotionEffect;
				Seltalio.data.Hero.playerProfile.potions[i].onPotionConsumed += SpawnPotionEffect;
			}
		}
	}

	void OnDestroy()
	{
		Seltalio.data.CombatManager.onPlayerDrinkPotion -= SpawnPotionEffect;
		GameInterface.onPlayerDrinkPotion -= SpawnPotionEffect;
		GameInterface.playerHealed -= SpawnPotionEffect;

		if (Seltalio.data.Hero.playerProfile != null && Seltalio.data.Hero.playerProfile.potions != null )
		{
			for (int i = 0; i < Seltalio.data.Hero.playerProfile.potions.Count; i++)
			{
				Seltalio.data.Hero.playerProfile.potions[i].onPotionConsumed -= SpawnPotionEffect;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// While a cinematic or the menu is active the flag stays set, so the effect plays once
		// that state ends.
		if (spawnPotionEffect && PlayerStatus.GetInstance().Status != StatusEnum.Cinematic && Seltalio.data.GameController.gameStateManager.currentState != GameState.Menu)
		{
			// Placed 1.3 units above and 0.2 units in front of the hero.
			Singleton<EffectManager>.GetInstance.PlayEffect(healingEffect, this.transform.position + new Vector3(0, 1.3f, 0) + this.transform.forward * 0.2f);
			spawnPotionEffect = false;
		}
	}

	void SpawnPotionEffect()
	{
		spawnPotionEffect = true;
	}
}
