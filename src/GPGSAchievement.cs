/*
 * Mirrors a single-objective quest onto a Google Play Games achievement named by
 * gpgsAchievementId. Sync fetches the platform's achievement record and pushes any local progress
 * the platform lacks. Activate then hooks the objective's count-change event so later progress is
 * forwarded as increments, and the completion override reports full progress for non-incremental
 * achievements. Both the handler and the override read the record cached by Sync, and that field
 * is not serialized, so nothing is reported through them until Sync has stored a non-null record.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;

[Serializable]
public class GPGSAchievement : Quest
{
  public GPGSAchievement(QuestObjectiveAbs obj) : base(new List<QuestObjectiveAbs> { obj })
  {
  }

  [NonSerialized] private GooglePlayGames.BasicApi.Achievement _gpgsAchievement;

  public string gpgsAchievementId;

  public QuestObjectiveAbs objective
  {
    get { return _questObjectives[0]; }
  }

  public void Sync()
  {
    _gpgsAchievement = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(gpgsAchievementId);

    if (_gpgsAchievement != null && _gpgsAchievement.IsRevealed)
    {
      if (_gpgsAchievement.IsIncremental)
      {
        // Only the difference is pushed: for example 7 local counts against 4 reported steps sends
        // an increment of 3, and if the platform is already level or ahead nothing is sent.
        if (objective.currentTargetCount > _gpgsAchievement.CurrentSteps)
        {
          GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(gpgsAchievementId, (objective.currentTargetCount - _gpgsAchievement.CurrentSteps), (success => { if (success) { } }));
        }
      }
      else
      {
        if (isComplete)
        {
          GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(gpgsAchievementId, 100, (successs => { if (successs) { } }));
        }
      }
    }
  }

  public override void Activate()
  {
    foreach (var questObjectiveAbs in _questObjectives)
    {
      questObjectiveAbs.showNotification = false;
    }

    base.Activate();

    objective.currentTargetCountChanged += ((previousValue, currentValue) =>
    {
      if (_gpgsAchievement != null && _gpgsAchievement.IsIncremental)
      {
        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(gpgsAchievementId, currentValue - previousValue, (success => { if (success) { } }));
      }
    });
  }

  protected override void QuestObjectiveOnOnComplete(QuestObjectiveAbs questObjectiveAbs)
  {
    base.QuestObjectiveOnOnComplete(questObjectiveAbs);

    if (!string.IsNullOrEmpty(gpgsAchievementId) && _gpgsAchievement != null && !_gpgsAchievement.IsIncremental)
    {
      GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(gpgsAchievementId, 100, (successs => { if (successs) { } }));
    }
  }
}
