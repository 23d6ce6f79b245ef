/*
 * Debug screen that charges wrath by hand and toggles hero damage immunity, with a label naming
 * the next toggle action.
 */
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	[DebugModule("Combat")]
	public class CombatDebugScreen : UIDebugScreen
	{
		[SerializeField] private UILabel _godModeLabel;

		public void ChargeUpWrath()
		{
			CombatManager.ManualChargeUpWrath();
		}
		private void UpdateGodModeLabel()
		{
			// Shows "Turn Off" while immune, because pressing then removes immunity.
			_godModeLabel.text = CombatManager.heroDamageImmune ? "Turn Off" : "Turn On";
		}
		public void ToggleGodMode()
		{
			CombatManager.heroDamageImmune = !CombatManager.heroDamageImmune;
			UpdateGodModeLabel();
		}
	}
}
