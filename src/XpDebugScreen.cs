/*
 * Debug panel for the hero's level, the sword, helmet and armor levels, running speed, and
 * LootManager's level-up package flag. Init caches each level cap from LevelCapData. It also
 * attaches one onChange handler per level input; each handler parses the text, clamps it to the
 * range 1 to the cap, writes the clamped value back and applies it. The Max and Reset buttons set
 * a level to its cap or to 1. RefreshLabels copies the live hero state back into every input and
 * recolors the toggle. LevelUp resets the UI to explore and loots an Experience reward sized from
 * the hero's XP.
 */
using Seltalio.data;
using Seltalio.UI;
using System.Globalization;
using UnityEngine;

[DebugModuleAttribute("Hero debug")]
public class XpDebugScreen : UIDebugScreen
{
    /// <summary>
    /// Running-speed text, written by ResetSpeed, SetSpeed and RefreshLabels.
    /// </summary>
    [SerializeField] private UIInput _sppedInput;
    [SerializeField] private UILabel _sppedLabel;
    [SerializeField] private UIInput _heroLvlInput;
    [SerializeField] private UIInput _swordLvlInput;
    [SerializeField] private UIInput _helmetLvlInput;
    [SerializeField] private UIInput _armorLvlInput;
    /// <summary>
    /// The label and sprite below are repainted green or red by RefreshLabels, according to
    /// LootManager.debugCollectBigLevelUpPackage.
    /// </summary>
    [SerializeField] private UILabel _toggleFastCollectLevelUpBonusLabel;
    [SerializeField] private UISprite _backgroundToggleSprite;

    /// <summary>
    /// Caps are copied once in Init, and the handlers and Max methods use these copies, so a later
    /// change in LevelCapData is not seen until Init runs again.
    /// </summary>
    private int _maxHeroLvl;
    private int _maxSwordLvl;
    private int _maxHelmetLvl;
    private int _maxArmorLvl;

    public override void Init(object preparePayload = null)
    {
        base.Init(preparePayload);

        _maxHeroLvl = LevelCapData.dataSource.player.maxLevel;
        _maxSwordLvl = LevelCapData.dataSource.sword.maxLevel;
        _maxHelmetLvl = LevelCapData.dataSource.helmet.maxLevel;
        _maxArmorLvl = LevelCapData.dataSource.armor.maxLevel;

        // Clamps the parsed level to 1 through _maxHeroLvl; with a cap of 30, an entry of 45
        // becomes 30 and 0 becomes 1. The clamped value is written back into the input before the
        // level is applied.
        _heroLvlInput.onChange.Add(
            new EventDelegate(() =>
            {
                var inputLvl = int.Parse(_heroLvlInput.value);

                if (inputLvl < 1)
                {
                    inputLvl = 1;
                    _heroLvlInput.value = 1 + string.Empty;
                }

                if (inputLvl > _maxHeroLvl)
                {
                    inputLvl = _maxHeroLvl;
                    _heroLvlInput.value = inputLvl + string.Empty;
                }

                Hero.SetLevel_Debug(inputLvl);
                Debug.Log("Set hero level " + inputLvl);
                RefreshLabels();
            })
        );

        // The sword handler clamps and applies like the hero handler, bounded by _maxSwordLvl.
        _swordLvlInput.onChange.Add(
            new EventDelegate(() =>
            {
                var inputLvl = int.Parse(_swordLvlInput.value);

                if (inputLvl < 1)
                {
                    inputLvl = 1;
                    _swordLvlInput.value = 1 + string.Empty;
                }

                if (inputLvl > _maxSwordLvl)
                {
                    inputLvl = _maxSwordLvl;
                    _swordLvlInput.value = inputLvl + string.Empty;
                }

                Hero.sword.SetLevel_debug(inputLvl);
                Debug.Log("Set sword level " + inputLvl);
                RefreshLabels();
            })
        );

        // The helmet handler uses the same clamp, bounded by _maxHelmetLvl.
        _helmetLvlInput.onChange.Add(
            new EventDelegate(() =>
            {
                var inputLvl = int.Parse(_helmetLvlInput.value);

                if (inputLvl < 1)
                {
                    inputLvl = 1;
                    _helmetLvlInput.value = 1 + string.Empty;
                }

                if (inputLvl > _maxHelmetLvl)
                {
                    inputLvl = _maxHelmetLvl;
                    _helmetLvlInput.value = inputLvl + string.Empty;
                }

                Hero.helmet.SetLevel_debug(inputLvl);
                Debug.Log("Set helmet level " + inputLvl);
                RefreshLabels();
            })
        );

        // The armor handler uses the same clamp, bounded by _maxArmorLvl.
        _armorLvlInput.onChange.Add(
            new EventDelegate(() =>
            {
                var inputLvl = int.Parse(_armorLvlInput.value);

                if (inputLvl < 1)
                {
                    inputLvl = 1;
                    _armorLvlInput.value = 1 + string.Empty;
                }

                if (inputLvl > _maxArmorLvl)
                {
                    inputLvl = _maxArmorLvl;
                    _armorLvlInput.value = inputLvl + string.Empty;
                }

                Hero.armor.SetLevel_debug(inputLvl);
                Debug.Log("Set armor level " + inputLvl);
                RefreshLabels();
            })
        );
    }

    /// <summary>
    /// Besides setting the level, this refreshes the quick-loot inventory and refills currentLife
    /// from Hero.maxLife, which is read after the level change.
    /// </summary>
    public void MaxHeroLvl()
    {
        Hero.SetLevel_Debug(_maxHeroLvl);
        RefreshLabels();

        UIController.instance.quickLootModule.UpdateInventoryFromHero();
        Hero.currentLife = Hero.maxLife;
    }

    public void MaxSwordLvl()
    {
        Hero.sword.SetLevel_debug(_maxSwordLvl);
        RefreshLabels();
    }

    public void MaxHelmetLvl()
    {
        Hero.helmet.SetLevel_debug(_maxHelmetLvl);
        RefreshLabels();
    }

    public void MaxArmorLvl()
    {
        Hero.armor.SetLevel_debug(_maxArmorLvl);
        RefreshLabels();
    }

    /// <summary>
    /// Mirrors MaxHeroLvl with level 1: it also refreshes the quick-loot inventory and refills life
    /// after the change.
    /// </summary>
    public void ResetHeroLvl()
    {
        Hero.SetLevel_Debug(1);
        RefreshLabels();

        UIController.instance.quickLootModule.UpdateInventoryFromHero();
        Hero.currentLife = Hero.maxLife;
    }

    public void ResetSwordLvl()
    {
        Hero.sword.SetLevel_debug(1);
        RefreshLabels();
    }

    public void ResetHelmetLvl()
    {
        Hero.helmet.SetLevel_debug(1);
        RefreshLabels();
    }

    public void ResetArmorLvl()
    {
        Hero.armor.SetLevel_debug(1);
        RefreshLabels();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void LevelUp()
    {
        UIController.instance.CloseAllPopups();
        // EmptyScreen becomes the base of the stack, and ExploreScreen is pushed on top of it
        // rather than replacing the stack.
        UIController.instance.ClearStackAndPushScreen<EmptyScreen>(null);
        UIController.instance.PushScreen<ExploreScreen>(null);
        GameController.gameStateManager.TryExplore(keepMusic: false);

        var lootManager = Hero.lootManager;

        var items = new System.Collections.Generic.List<Loot>
        {
            new Loot(MaterialReward.Experience(Hero.currentLevelTotalXp - Hero.xp), Loot.Importance.Minor, Loot.Kind.Generic)
        };

        lootManager.LootItems(items);
    }



    public override void Show(object preparePayload = null)
	{
		base.Show(preparePayload);

        RefreshLabels();
    }

    /// <summary>
    /// Flips the static flag, then repaints the toggle through RefreshLabels.
    /// </summary>
    public void ToggleFastCollectLevelUpBonus()
    {
        LootManager.debugCollectBigLevelUpPackage = !LootManager.debugCollectBigLevelUpPackage;

        RefreshLabels();
    }

    public void ResetSpeed()
    {
        // Writes the speed of 6 both to the hero and to the input.
        var resetSpeed = 6;
        Hero.SetRunningSpeed(resetSpeed);

        _sppedInput.value = string.Empty + resetSpeed;
        RefreshLabels();
    }

    /// <summary>
    /// Copies the hero level, the three equipment levels and the running speed into the inputs,
    /// then sets the toggle's color and text from the level-up package flag.
    /// </summary>
    public void RefreshLabels()
    {
        _heroLvlInput.value = string.Empty + Seltalio.data.Hero.level;
        _swordLvlInput.value = string.Empty + Seltalio.data.Hero.sword.level;
        _helmetLvlInput.value = string.Empty + Seltalio.data.Hero.helmet.level;
        _armorLvlInput.value = string.Empty + Seltalio.data.Hero.armor.level;
        // Speed is read back from the LiMov2 instance and formatted with the invariant culture, so
        // the decimal separator is a dot.
        _sppedInput.value = string.Empty + LiMov2.GetInstance().GetRunningSpeed().ToString(CultureInfo.InvariantCulture);
        
        if(Seltalio.data.LootManager.debugCollectBigLevelUpPackage)
        {
            _backgroundToggleSprite.color = Color.green;
            _toggleFastCollectLevelUpBonusLabel.text = "Level up bonus fast collect: enabled";
        }
        else
        {
            _backgroundToggleSprite.color = Color.red;
            _toggleFastCollectLevelUpBonusLabel.text = "Level up bonus fast collect: disabled";
        }
    }

    /// <summary>
    /// Sets the speed to 20. Unlike ResetSpeed, it writes the input before applying the speed and
    /// does not call RefreshLabels.
    /// </summary>
    public void SetSpeed()
    {
        var newSpeed = 20;

        _sppedInput.value = string.Empty + newSpeed;
        Hero.SetRunningSpeed(newSpeed);

    }
}
