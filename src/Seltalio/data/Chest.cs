/*
 * A serializable world chest that records whether it has been opened and owns its scene object and
 * controller while a visual exists. CreateVisual builds the object through ChestFactory and passes
 * the open callback, visual cue and corruption state to the controller. DestroyVisual drops them,
 * and hasVisual guards both so that repeated calls do nothing. Opening marks the chest, removes
 * its map marker, fires the quest event, increases statistics, and hands the chest together with
 * onOpened to the loot manager.
 */
using System;
using Seltalio.data;
using Seltalio.Common.Extensions;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.Controllers;
using UnityEngine;
using Statistics = Seltalio.data.StatisticsDataPoints.Statistics;

namespace Seltalio.data
{
	[Serializable]
	public class Chest : InGameEntity
	{
		public bool isOpened { get; private set; }

		/// <summary>
		/// These are runtime-only references; NonSerialized keeps them out of serialized data, and
		/// they are null until CreateVisual runs.
		/// </summary>
		[NonSerialized] public ChestController chestController;
		[NonSerialized] public GameObject chestGo;
		[NonSerialized] public Action onOpened;

		public ChestQuality quality;

		public Chest()
		{
			isOpened = false;
		}

		/// <summary>
		/// When the base comparison finds a match, two chests also match if their qualities are
		/// equal or either one is Any; otherwise the result is -1.
		/// </summary>
		protected override int CompareToValues(InGameEntity other)
		{
			int result = base.CompareToValues(other);
			// If the other entity is not a Chest, the base result is returned unchanged.
			if (result == 0 && other is Chest)
			{
				var otherChest = (Chest) other;
				bool matchingQualities = quality == otherChest.quality ||
				                         quality == ChestQuality.Any ||
				                         otherChest.quality == ChestQuality.Any;

				if (matchingQualities)
				{
					result = 0;
				}
				else
				{
					result = -1;
				}
			}
			return result;
		}

		public override string ToString()
		{
			return "{0} chest".Populate(quality);
		}

		public override void CreateVisual()
		{
			if (hasVisual)
				return;
			
			hasVisual = true;

			chestGo = ChestFactory.CreateChestGameObject(this);
            chestController = chestGo.GetComponent<ChestController>();

			SetupVisual();
		}

		public override void DestroyVisual()
		{
			if (!hasVisual)
				return;
			
			hasVisual = false;

			chestController = null;
			chestGo.Destroy();
		}

		public override void SetCorruption(bool enabled)
		{
			base.SetCorruption(enabled);

			// Without a visual only the base state changes; SetupVisual applies it when a visual
			// is created.
			if (!hasVisual)
				return;

			if (isCorrupted)
			{
				chestController.EnableCorruption();
			}
			else
			{
				chestController.DisableCorruption();
			}
		}

		private void SetupVisual()
		{
			if (chestController == null)
				return;

			// Assignment rather than += means only this chest handles the controller's open event.
			chestController.onChestOpen = OnChestOpen;
			chestController.EnableVisualCue(hasVisualCue);

			if (isCorrupted)
			{
				chestController.EnableCorruption();
			}
			else
			{
				chestController.DisableCorruption();
			}
		}

		private void OnChestOpen()
		{
			isOpened = true;

			onRemoveMapPoi.SafeInvoke();

			QuestManager.FireQuestEvent(new ChestQuestEventArgs(this, ChestQuestEventArgs.ChestQuestEventAction.Open));
            
			Statistics.EarnRate.stat_countChest++;

            Statistics.RelicQuestEvent_Live.ChestsOpened++;
            
			// onOpened is handed to the loot manager instead of being invoked here.
			Hero.lootManager.LootChest(this, onOpened);

            Hero.statManager[Stat.ChestsFound]++;
		}
	}
}
