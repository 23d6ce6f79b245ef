/*
 * Builds a debug panel of five level-adjust sections: hero, sword, armor, helmet, and the enemy
 * level held by TestDemons. The serialized hero section acts as a template and is cloned four
 * times before any section is configured. Each section then gets a title, a level-down action, a
 * level-up action and a callback that writes the current level into its label. Model change events
 * re-run that callback. Every section is refreshed once before the vertical layout is aligned.
 */
using UnityEngine;
using Seltalio.Common.Extensions;
using Seltalio.data;

public class DebugBalanceModule : Seltalio.UI.UIModule
{
	[SerializeField] BalanceSectionHelper _heroSection;
	BalanceSectionHelper _swordSection;
	BalanceSectionHelper _armorSection;
	BalanceSectionHelper _helmetSection;
	BalanceSectionHelper _enemySection;
	Seltalio.UI.VerticalLayout _layout;

	public override void Init (object preparePayload = null)
	{
		base.Init (preparePayload);

		_layout = GetComponentInChildren<Seltalio.UI.VerticalLayout> ();

		// Cloning happens before _heroSection.Init runs, so each copy is taken from the template
		// as serialized rather than after the hero's title and actions are applied.
		_swordSection = _heroSection.gameObject.Duplicate ().GetComponent<BalanceSectionHelper> ();
		_armorSection = _heroSection.gameObject.Duplicate ().GetComponent<BalanceSectionHelper> ();
		_helmetSection = _heroSection.gameObject.Duplicate ().GetComponent<BalanceSectionHelper> ();
		_enemySection = _heroSection.gameObject.Duplicate ().GetComponent<BalanceSectionHelper> ();

		_heroSection.Init ("Hero", Hero.LevelDown_Debug, Hero.LevelUp_Debug, () => {
			_heroSection.levelLabel.text = Hero.level.ToString();
		});
		
		Hero.OnLevelUp += () => {
			_heroSection.Refresh ();
		};

		_swordSection.Init ("Sword", Hero.sword.LevelDown_debug, Hero.sword.LevelUp_debug, () => {
			_swordSection.levelLabel.text = Hero.sword.level.ToString();
		});
		Hero.sword.onUpdateModel += () => {
			_swordSection.Refresh ();
		};

		_armorSection.Init ("Armor", Hero.armor.LevelDown_debug, Hero.armor.LevelUp_debug, () => {
			_armorSection.levelLabel.text = Hero.armor.level.ToString();
		});
		Hero.armor.onUpdateModel += () => {
			_armorSection.Refresh ();
		};

		_helmetSection.Init ("Helmet", Hero.helmet.LevelDown_debug, Hero.helmet.LevelUp_debug, () => {
			_helmetSection.levelLabel.text = Hero.helmet.level.ToString();
		});
		Hero.helmet.onUpdateModel += () => {
			_helmetSection.Refresh ();
		};

		TestDemons testDemons = TestDemons.instance;
		// The enemy level is changed through SetLevel with the current global level plus or minus
		// one, so 4 becomes 3 or 5. The label callback reads TestDemons.instance again rather than
		// the captured local.
		_enemySection.Init ("Enemy", () => testDemons.SetLevel (testDemons.demonGlobalLevel - 1), () => testDemons.SetLevel (testDemons.demonGlobalLevel + 1), () => {
			_enemySection.levelLabel.text = TestDemons.instance.demonGlobalLevel.ToString();
		});
		testDemons.onLevelChanged += _enemySection.Refresh;

		_heroSection.Refresh ();
		_swordSection.Refresh ();
		_armorSection.Refresh ();
		_helmetSection.Refresh ();
		_enemySection.Refresh ();

		_layout.Align (false);
	}
}
