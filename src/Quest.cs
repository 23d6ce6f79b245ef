/*
 * Drives a quest through its list of objectives and reports progress through four events. Activate
 * subscribes to every objective's completed and progressed events. It then starts the objective at
 * the current index, or starts all of them at once when nonsequentialObjectiveCompletion is set.
 * Each objective completion runs QuestObjectiveOnOnComplete, which advances the shared index,
 * activates the next objective (optionally after its delay) and raises completed once the index
 * reaches the objective count. Deactivate removes the subscriptions and has to run before Activate
 * is called again, because each Activate adds them anew.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Seltalio.Common;
using Seltalio.Common.Timer;
using Seltalio.data;
using Seltalio.Common.Extensions;
using Seltalio.data.StatisticsDataPoints;

[Serializable]
public abstract class Quest
{
    #region Public properties

    public string questId = string.Empty;
    protected string _title = string.Empty;

    public List<QuestObjectiveAbs> questObjectives { get { return _questObjectives; } }
    public int currentQuestObjectiveIndex { get { return _currentQuestObjectiveIndex; } }

    public QuestObjectiveAbs currentObjective { get { return _currentObjective; } }
    /// <summary>
    /// Null when the current objective is the last one or the index has run past the end: for three
    /// objectives at index 2, index 3 is not below 3.
    /// </summary>
    public QuestObjectiveAbs nextObjective { get { return _currentQuestObjectiveIndex + 1 < _questObjectives.Count ? _questObjectives[_currentQuestObjectiveIndex + 1] : null; } }
    public QuestObjectiveAbs previousObjective { get { return _currentQuestObjectiveIndex - 1 >= 0 ? _questObjectives[_currentQuestObjectiveIndex - 1] : null; } }

    public bool isComplete { get { return IsQuestComplete(); } }


    public virtual string title
    {
        get { return _title; }
        set { _title = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Handlers are not persisted, so after deserialization the events start empty and listeners
    /// must subscribe again.
    /// </summary>
    [NonSerialized]
    private Action<Quest> _onCompletedHandler;
    /// <summary>
    /// OptionalField lets data serialized before these fields existed still load. Deserialization
    /// then leaves them at their type's default, not at the initializer shown.
    /// </summary>
    [OptionalField]
    public bool isStartingQuest = false;
    [OptionalField]
    public bool nonsequentialObjectiveCompletion = false;
    [OptionalField]
    public QuestType questType = QuestType.NotSet;

    public event Action<Quest> completed
    {
        add { _onCompletedHandler += value; }
        remove { _onCompletedHandler -= value; }
    }

    [NonSerialized]
    private Action<QuestObjectiveAbs> _onQuestObjectiveCompletedHandler;
    [NonSerialized]
    private Action<Quest, QuestObjectiveAbs> _onQuestObjectiveActivatedHandler;
    [NonSerialized]
    private Action<QuestObjectiveAbs> _onObjectiveProgressedHandler;

    public event Action<QuestObjectiveAbs> questObjectiveCompleted
    {
        add { _onQuestObjectiveCompletedHandler += value; }
        remove { _onQuestObjectiveCompletedHandler -= value; }
    }

    public event Action<Quest, QuestObjectiveAbs> questObjectiveActivated
    {
        add { _onQuestObjectiveActivatedHandler += value; }
        remove { _onQuestObjectiveActivatedHandler -= value; }
    }

    public event Action<QuestObjectiveAbs> questObjectiveProgressed
    {
        add { _onObjectiveProgressedHandler += value; }
        remove { _onObjectiveProgressedHandler -= value; }
    }

    /// <summary>
    /// A null list is replaced by an empty one, so the property and loops never see null. A list
    /// that is passed in is kept by reference, not copied.
    /// </summary>
    public Quest(List<QuestObjectiveAbs> objectivesList = null)
    {
        _questObjectives = objectivesList ?? new List<QuestObjectiveAbs>();
    }

    /// <summary>
    /// An empty objective list yields true, so Activate does nothing for a quest without
    /// objectives.
    /// </summary>
    protected virtual bool IsQuestComplete()
    {
        foreach (QuestObjectiveAbs questObjective in questObjectives)
        {
            if (!questObjective.complete)
                return false;
        }
        return true;
    }

    public virtual void Activate()
    {
        if (!isComplete)
        {
            foreach (QuestObjectiveAbs questObjective in _questObjectives)
            {
                questObjective.completed += QuestObjectiveOnOnComplete;
                questObjective.progressed += HandleObjectiveProgress;
            }

            // Skips activation when the index already lies at or past the last objective.
            if (_questObjectives.Count > 0 && _currentQuestObjectiveIndex < _questObjectives.Count)
            {
                if (nonsequentialObjectiveCompletion)
                {
                    foreach (QuestObjectiveAbs questObjective in _questObjectives)
                    {
                        questObjective.Activate();
                        questObjective.MakeObjectiveTargetsAvailable();
                        // In this mode every objective runs at once, and the activated event fires
                        // once per objective.
                        _onQuestObjectiveActivatedHandler.SafeInvoke(this, questObjective);
                    }
                }
                else
                {
                    _currentObjective = _questObjectives[_currentQuestObjectiveIndex];
                    _currentObjective.Activate();
                    _onQuestObjectiveActivatedHandler.SafeInvoke(this, _currentObjective);
                }
            }
        }
    }

    public virtual void Deactivate()
    {
        //remove listeners
        foreach (QuestObjectiveAbs questObjective in _questObjectives)
        {
            // Removing the same handlers Activate added keeps a later Activate from registering
            // them twice, which would advance the index twice per completion.
            questObjective.completed -= QuestObjectiveOnOnComplete;
            questObjective.progressed -= HandleObjectiveProgress;
            questObjective.Deactivate();
        }
    }

    /// <summary>
    /// Passes the flag to each objective; the quest's own index and events are not touched here.
    /// </summary>
    public virtual void FakeComplete(bool complete = true)
    {
        foreach (QuestObjectiveAbs questObjective in questObjectives)
        {
            questObjective.FakeComplete(complete);
        }
    }

    #endregion

    #region Private Methods

    private void HandleObjectiveProgress(QuestObjectiveAbs objective)
    {
        _onObjectiveProgressedHandler.SafeInvoke(objective);
    }

    protected virtual void QuestObjectiveOnOnComplete(QuestObjectiveAbs questObjectiveAbs)
    {
        // Exact type comparison, so subclasses of MainQuest or Mission do not report here.
        if (GetType() == typeof(MainQuest) || GetType() == typeof(Mission))
        {
            StatisticsManager.instance.FireRelicQuestEventMixPanel(questObjectiveAbs, this);
        }
        if (GetType() == typeof(MainQuest))
        {
            // This profile counter is the numerator of QuestData.GetGameProgress.
            Hero.playerProfile.totalAmountOfMainQuestObjCompleted += 1;
            StatisticsManager.instance.SendSplunkRelicQuestEvent(questObjectiveAbs);
        }

        _onQuestObjectiveCompletedHandler.SafeInvoke(questObjectiveAbs);
        // The index counts completions in both modes; in nonsequential mode it no longer points at
        // a specific objective.
        _currentQuestObjectiveIndex++;
        if (_currentQuestObjectiveIndex < _questObjectives.Count)
        {
            if (nonsequentialObjectiveCompletion)
            {
                // The earliest incomplete objective becomes current. Activate already started
                // every objective in this mode, so nothing is activated here.
                foreach (var questObjective in _questObjectives)
                {
                    if(!questObjective.complete)
                    {
                        _currentObjective = questObjective;
                        break;
                    }
                }
            }
            else
            {
                _currentObjective = _questObjectives[_currentQuestObjectiveIndex];
                if (_currentObjective.startWithDelay)
                {
                    // The callback reads _currentObjective when it runs, not when it is scheduled.
                    Timer.ExecuteWithDelay(_currentObjective.delay, () =>
                    {
                        _currentObjective.Activate();
                        _currentObjective.MakeObjectiveTargetsAvailable();
                        _onQuestObjectiveActivatedHandler.SafeInvoke(this, _currentObjective);
                    });
                }
                else
                {
                    _currentObjective.Activate();
                    _currentObjective.MakeObjectiveTargetsAvailable();
                    _onQuestObjectiveActivatedHandler.SafeInvoke(this, _currentObjective);
                }
            }
        }
        
        // Equality, not greater-or-equal: with three objectives, the third completion moves the
        // index from 2 to 3 and fires completed once.
        if (_currentQuestObjectiveIndex == _questObjectives.Count)
        { 
            // Quest complete
            _onCompletedHandler.SafeInvoke(this);

            if (GetType() == typeof(MainQuest)) // Replayable quests does not count
            {
                Seltalio.data.StatisticsDataPoints.Statistics.EarnRate.stat_countQuest++;
            }
        }
    }

    void ActivateQuest()
    {
        _currentObjective.Activate();
        _currentObjective.MakeObjectiveTargetsAvailable();
        _onQuestObjectiveActivatedHandler.SafeInvoke(this, _currentObjective);
    }

    #endregion

    #region Private fields

    /// <summary>
    /// Serialized with the quest, so a restored quest resumes from this index when Activate runs.
    /// </summary>
    protected int _currentQuestObjectiveIndex;
    protected List<QuestObjectiveAbs> _questObjectives;
    protected QuestObjectiveAbs _currentObjective;

    #endregion
}
