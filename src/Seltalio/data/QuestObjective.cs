/*
 * Generic base for quest objectives. While active, it listens to QuestManager.OnQuestEventFire and
 * counts each event equal to a remaining working event args until targetCount is reached or a
 * chance roll succeeds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using UnityEngine;

namespace Seltalio.data
{
	[Serializable]
	public abstract class QuestObjective<T> : QuestObjectiveAbs
		where T : QuestEventArgs
	{
		protected QuestObjective()
		{

		}

		protected virtual void OnQuestEventFired(QuestEventArgs questEventArg)
		{
			if (_questEventArgs == null)
			{
				return;
			}

			QuestEventArgs triggerEvent = _workingEventArgs.Find(obj => obj.Equals(questEventArg));

			if (triggerEvent != null)
			{
				// Each working args can match eventFireCount times; at zero it is removed, so
				// further equal events no longer count.
				triggerEvent.eventFireCount--;

				questEventArgConsumed.SafeInvoke(this, triggerEvent);

				if (triggerEvent.eventFireCount == 0)
				{
					_workingEventArgs.Remove(triggerEvent);
				}

				currentTargetCount++;

				bool objectiveFinished = currentTargetCount >= targetCount;

				if (chanceBased)
				{
					// Chance-based objectives roll instead of comparing counts, so 2 of 5 gives a
					// 0.4 chance to finish.
					float chance = (float)currentTargetCount / targetCount;
					objectiveFinished = chance.Chance();
				}

				if (objectiveFinished)
				{
					if (endWithDelay)
					{
						Common.Timer.Timer.ExecuteWithDelay(endDelay, () => MarkCompleted(true));
					}
					else
					{
						MarkCompleted(true);
					}
					// Returning here means an event that finishes the objective shows no progress
					// notification.
					return;
				}

				if (showNotification)
				{
					ShowNotification();
				}
				if (announceProgress)
				{
					AnnounceProgress();
				}
			}
		}

		public override void Deactivate()
		{
			QuestManager.OnQuestEventFire -= OnQuestEventFired;
			base.Deactivate();
		}

		public override void Activate()
		{
			base.Activate();

			QuestManager.OnQuestEventFire += OnQuestEventFired;
		}
	}
}
