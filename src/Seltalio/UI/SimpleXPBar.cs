/*
 * Shows a level label, plus an XP label and a slider filled to current over max.
 */
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	public class SimpleXPBar : MonoBehaviour
	{
		[SerializeField] private UILabel levelLabel;
		[SerializeField] private UISlider xpSlider;
		[SerializeField] private UILabel xpLabel;

		public void SetLevel(int level)
		{
			levelLabel.SetText(Strings.Level, level);
		}

		public void SetXp(int current, int max)
		{
			xpLabel.SetText(Strings.XP_values, current, max);
			// The cast before dividing makes 30 of 120 give 0.25, not integer 0.
			xpSlider.value = (float) current / max;
		}
	}
}
