/*
 * Completes location objectives by feeding the hero's current location into the base event
 * matching on activation and each time the game enters Explore state, and it ignores every event
 * that arrives outside Explore. For LeaveArea objectives configured to use it, the reported
 * location is the fromLocation. When shouldSpawnGateKeeper is set, making targets available spawns
 * enemyGatekeeper in the event location's zone.
 */
using System;
using System.Runtime.Serialization;
using Seltalio.data;
using UnityEngine;

[Serializable]
public class LocationObjective : QuestObjective<LocationQuestEventArgs>
{
    public Zone.AreaType areaType;

    /// <summary>
    /// OptionalField lets data serialized before this field existed still deserialize.
    /// </summary>
    [OptionalField(VersionAdded = 1)]
    public bool shouldSpawnGateKeeper = false;

    [OptionalField(VersionAdded = 1)]
    public Enemy enemyGatekeeper = new Enemy();

    public override Location location
	{
		get
		{
			LocationQuestEventArgs configQuestEvent = (LocationQuestEventArgs)_questEventArgs[0];
            if (configQuestEvent.locationQuestEventAction == LocationQuestEventArgs.LocationQuestEventAction.LeaveArea && configQuestEvent.useFromLocation)
            {
                return ((LocationQuestEventArgs) _questEventArgs[0]).fromLocation;
            }

			return ((LocationQuestEventArgs) _questEventArgs[0]).location;
		}
	}

    public override EnemyData.Tribe tribe { get { return EnemyData.Tribe.None; } }

	public override bool queuedLoot
	{
		get { return false; }
	}
    
    public override void MakeObjectiveTargetsAvailable()
    {
        if (!active) return;

        if(shouldSpawnGateKeeper)
            GameController.world.currentZone.enemySpawnManager.SpawnGatekeeper(((LocationQuestEventArgs)_questEventArgs[0]).questEventLocation.zoneId, enemyGatekeeper);
    }

    public override void Activate()
    {
        base.Activate();

        GameController.gameStateManager.onEnterState += ReceiveGameState;
        // Checking right away lets an objective whose target is where the hero already stands
        // complete without moving.
        CheckCurrentLocation();
    }

    public override void Deactivate()
    {
        GameController.gameStateManager.onEnterState -= ReceiveGameState;
        base.Deactivate();
    }

    private void CheckCurrentLocation()
    {
        OnQuestEventFired(new LocationQuestEventArgs(Hero.GetCurrentLocation(), LocationQuestEventArgs.LocationQuestEventAction.Travel));
    }

    private void ReceiveGameState(GameState state)
    {
        // Events that arrived outside Explore were dropped, so the location is checked again on
        // entering it.
        if (state == GameState.Explore)
        {
            CheckCurrentLocation();
        }
    }

	protected override void OnQuestEventFired(QuestEventArgs questEventArg)
	{
        // only check locations when in explore mode
        if (GameController.gameStateManager.currentState == GameState.Explore)
            base.OnQuestEventFired(questEventArg);
	}
}
