/*
 * Debug screen that fast-forwards or resets the daily quest manager and, after each action and on
 * Show, displays the fast-forward count read from DailyQuestServer.
 */
using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	[DebugModule("Arena")]
	public class DailyQuestDebugScreen : UIDebugScreen
	{
		[SerializeField] private UILabel _fastForwardLabel;

		public void FastForward()
		{
			Hero.questManager.dailyQuestManager.FastForwardAndSync();
			RefreshLabel();
		}
		public void Reset()
		{
			Hero.questManager.dailyQuestManager.ResetFastForward();
			RefreshLabel();
		}
		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);
			RefreshLabel();
		}

		private void RefreshLabel()
		{
			// Builds text such as "Fast forwarded 3 times." from the server's count.
			_fastForwardLabel.text = "Fast forwarded " + DailyQuestServer.FastFowardDayCount() + " times.";
		}
	}
}
