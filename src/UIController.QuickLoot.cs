using System;
using System.Collections.Generic;
using Seltalio.data;

public partial class UIController
{
	/// <summary>
	/// Hands minor loot to the quick-loot bar. The finish action runs once the bar has shown
	/// everything queued and cleared itself (at once when there is nothing to show); loot queued
	/// while the bar is hidden waits for its next show.
	/// </summary>
	private void StartQuickLoot(Action finishAction, List<Loot> lootItems)
	{
		if (lootItems == null || lootItems.Count == 0)
		{
			if (finishAction != null)
			{
				finishAction();
			}
			return;
		}

		if (finishAction != null)
		{
			quickLootModule.onFinishAutoClear += finishAction;
		}

		quickLootModule.Queue(lootItems);
	}
}
