/*
 * Plays a pooled effect and an upgrade sound at a body locator when the hero's sword, armor or
 * helmet is upgraded. Each didUpgrade event only sets a flag. Once that item is subscribed and the
 * game is in Explore, Update plays the sound and effect, and playEffect clears the flag, so
 * upgrades made in other states wait until exploring. Subscriptions are made in OnEnable or lazily
 * in Update and removed in OnDisable, and spawned effects are moved onto their locators every
 * frame.
 */
using Seltalio.data;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpgradeGearInGameEffect : MonoBehaviour
{
	public Transform swordEffectLocator;
	public Transform armorEffectLocator;
	public Transform helmetEffectLocator;

	private GameObject effectSword;
	private GameObject effectArmor;
	private GameObject effectHelmet;
    /// <summary>
    /// Set by the didUpgrade handlers and cleared by playEffect; true means an effect is still
    /// owed.
    /// </summary>
    private bool recentlyUpgradedSword;
    private bool recentlyUpgradedHelmet;
    private bool recentlyUpgradedArmor;
    /// <summary>
    /// Mark that the matching handler is attached; until then, Update retries subscribing instead
    /// of checking for upgrades.
    /// </summary>
    private bool flagSword;
    private bool flagAmor;
    private bool flagHelmet;
    private Scene _qualityTestScene;

    private void Start()
    {
       _qualityTestScene = SceneManager.GetSceneByName("QualityTestScene");
    }

    private void Update()
    {
       // Nothing runs in the quality test scene or before the game state manager exists, including
       // the lazy subscriptions.
       if (SceneManager.GetActiveScene() == _qualityTestScene || GameController.gameStateManager == null)
       {
          return;
       }

       if (flagSword == false)
		 {
			 if (Hero.sword != null)
			 {
				 // Removing before adding keeps exactly one handler attached even if OnEnable
				 // already subscribed; removing an absent handler does nothing.
				 Hero.sword.didUpgrade -= UpgradedGearSword;
				 Hero.sword.didUpgrade += UpgradedGearSword;
				 flagSword = true;
			 }
		 }
		 else if (GameController.gameStateManager.currentState == GameState.Explore)
		 {
			 if (recentlyUpgradedSword)
			 {
				 if (Singleton<SoundManager>.GetInstance != null)
					 Singleton<SoundManager>.GetInstance.Play(SoundType.UPGRADE_EQUIPMENT, true, false);
            // The gear type's name selects the branch in playEffect; only the names Sword, Armor
            // and Helmet spawn anything.
            playEffect(Hero.sword.gearType.ToString(), swordEffectLocator);
         
			}
		 }
       
		if (flagAmor == false)
		{
			if (Hero.armor != null)
			{
				Hero.armor.didUpgrade -= UpgradedGearArmor;
				Hero.armor.didUpgrade += UpgradedGearArmor;
				flagAmor = true;
			}
		}
		else if (GameController.gameStateManager.currentState == GameState.Explore)
		{
			if (recentlyUpgradedArmor)
			{
				if (Singleton<SoundManager>.GetInstance != null)
					Singleton<SoundManager>.GetInstance.Play(SoundType.UPGRADE_EQUIPMENT, true, false);
            playEffect(Hero.armor.gearType.ToString(), armorEffectLocator);
         }
      }

		if (flagHelmet == false)
		{
			if (Hero.helmet != null)
			{
				Hero.helmet.didUpgrade -= UpgradedGearHelmet;
				Hero.helmet.didUpgrade += UpgradedGearHelmet;
				flagHelmet = true;
			}
		}
		else if (GameController.gameStateManager.currentState == GameState.Explore)
		{
			if (recentlyUpgradedHelmet)
			{
				if (Singleton<SoundManager>.GetInstance != null)
					Singleton<SoundManager>.GetInstance.Play(SoundType.UPGRADE_EQUIPMENT, true, false);
            playEffect(Hero.helmet.gearType.ToString(), helmetEffectLocator);
         
         }
      }


		// Update effect locations
		if (effectSword != null && effectSword.activeSelf == true && swordEffectLocator != null)
		{
         // Effects are spawned only once at the locator, so this copy is what keeps an active
         // effect on the moving body; a missing locator logs an error every frame.
         effectSword.transform.position = swordEffectLocator.position;
			effectSword.transform.rotation = swordEffectLocator.rotation;
		}
		else if (swordEffectLocator == null)
			Debug.LogError("Sword Effect Locator is null");

		if (effectArmor != null && effectArmor.activeSelf == true && armorEffectLocator != null)
		{
			effectArmor.transform.position = armorEffectLocator.position;
			effectArmor.transform.rotation = armorEffectLocator.rotation;
		}
		else if (armorEffectLocator == null)
			Debug.LogError("Armor Effect Locator is null");

		if (effectHelmet != null && effectHelmet.activeSelf == true && helmetEffectLocator != null)
		{
			effectHelmet.transform.position = helmetEffectLocator.position;
			effectHelmet.transform.rotation = helmetEffectLocator.rotation;
		}
		else if (helmetEffectLocator == null)
			Debug.LogError("Helmet Effect Locator is null");

    }
    void OnEnable()
    {
        // Subscribes whichever gear already exists; gear that appears later is picked up by
        // Update's retry.
        if (Hero.sword != null)
        {
            Hero.sword.didUpgrade -= UpgradedGearSword;
            Hero.sword.didUpgrade += UpgradedGearSword;
            flagSword = true;
        }

        if (Hero.armor != null)
        {
            Hero.armor.didUpgrade -= UpgradedGearArmor;
            Hero.armor.didUpgrade += UpgradedGearArmor;
            flagAmor = true;
        }

        if (Hero.helmet != null)
        {
            Hero.helmet.didUpgrade -= UpgradedGearHelmet;
            Hero.helmet.didUpgrade += UpgradedGearHelmet;
            flagHelmet = true;
        }
    }


	void OnDisable()
	{
		// Any exception thrown while reaching the hero's gear is logged here instead of escaping
		// OnDisable.
		try
		{
			if (Hero.sword != null)
				Hero.sword.didUpgrade -= UpgradedGearSword;

			if (Hero.armor != null)
				Hero.armor.didUpgrade -= UpgradedGearArmor;

			if (Hero.helmet != null)
				Hero.helmet.didUpgrade -= UpgradedGearHelmet;
		}
		catch
		{
			Debug.LogError("Handled error");
		}
	}

	/// <summary>
	/// Takes an instance from the named pool at the locator's position, copies the locator's
	/// rotation and stores the instance for Update to follow. A missing pool logs an error but
	/// still clears the flag, while a null locator leaves the flag set.
	/// </summary>
	private void playEffect(string gearItem, Transform effectLocator)
	{
		if (effectLocator != null)
		{
			if (gearItem == "Sword")
			{

				GameObjectPool fxPool = GameObjectPool.GetPool("FX_swordUpgrade");

				if (fxPool != null)
				{

					effectSword = fxPool.GetInstance(effectLocator.position).gameObject;
					effectSword.transform.rotation = effectLocator.rotation;
				}
				else
				{
					Debug.LogError("Effect does not exist in the pool");
				}

				recentlyUpgradedSword = false;
			}

			if (gearItem == "Armor")
			{

				GameObjectPool fxPool = GameObjectPool.GetPool("FX_ArmorUpgrade");

				if (fxPool != null)
				{
					effectArmor = fxPool.GetInstance(effectLocator.position).gameObject;
					effectArmor.transform.rotation = effectLocator.rotation;
				}
				else
				{
					Debug.LogError("Effect does not exist in the pool");
				}

				recentlyUpgradedArmor = false;
			}

			if (gearItem == "Helmet")
			{

				GameObjectPool fxPool = GameObjectPool.GetPool("FX_HelmetUpgrade");

				if (fxPool != null)
				{
					effectHelmet = fxPool.GetInstance(effectLocator.position).gameObject;
					effectHelmet.transform.rotation = effectLocator.rotation;
				}
				else
				{
					Debug.LogError("Effect does not exist in the pool");
				}

				recentlyUpgradedHelmet = false;
			}
		}
	}


	 /// <summary>
	 /// The handlers only record the upgrade, so the effect waits for Update and plays in Explore
	 /// state.
	 /// </summary>
	 void UpgradedGearSword()
	 {
		 recentlyUpgradedSword = true;
	 }

	 void UpgradedGearArmor()
	 {
		 recentlyUpgradedArmor = true;
	 }

	 void UpgradedGearHelmet()
	 {
		 recentlyUpgradedHelmet = true;
	 }
}
