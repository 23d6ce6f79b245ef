/*
 * Counts received game events per type in the player profile's breadcrumb dictionary and raises
 * onBreadcrumbUpdate when counts are received or consumed. Disabling works as a counter per type
 * rather than a flag: each DisableEventType needs a matching EnableEventType before events of that
 * type are counted again. The counts live in Hero.playerProfile, while the disable counters exist
 * only in this instance.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using UnityEngine;

namespace Seltalio.data
{
    public class BreadcrumbManager
    {
        private Dictionary<GameEventType, int> _disabledEventTypes = new Dictionary<GameEventType, int>();
        private static Dictionary<GameEventType, int> firedGameEventCounts
        {
            get { return Hero.playerProfile.breadcrumbEventCounts; }
        }

        public void DisableEventType(GameEventType eventType)
        {
            if (_disabledEventTypes.ContainsKey(eventType))
            {
                _disabledEventTypes[eventType] = _disabledEventTypes[eventType] + 1;
            }
            else
            {
                _disabledEventTypes[eventType] = 1;
            }
        }

        public void EnableEventType(GameEventType eventType)
        {
            if (_disabledEventTypes.ContainsKey(eventType))
            {
                // Clamped at 0 so that extra Enable calls cannot offset a later Disable.
                _disabledEventTypes[eventType] = Mathf.Max(_disabledEventTypes[eventType] - 1, 0);
            }
        }

        public void ReceiveGameEvent(GameEvent gameEvent)
        {
            // Events of a disabled type are dropped for good; they are not counted, and no update
            // event is raised.
            if (_disabledEventTypes.ContainsKey(gameEvent.gameEventType) && _disabledEventTypes[gameEvent.gameEventType] > 0)
            {
                return;
            }

            if (firedGameEventCounts.ContainsKey(gameEvent.gameEventType))
            {
                firedGameEventCounts[gameEvent.gameEventType] += 1;
            }
            else
            {
                firedGameEventCounts.Add(gameEvent.gameEventType, 1);
            }

            onBreadcrumbUpdate.SafeInvoke(gameEvent.gameEventType);
        }

        /// <summary>
        /// Lowers the count by one and never below 0. The update event is raised even when nothing
        /// changed.
        /// </summary>
        public void ConsumeEvent(GameEventType eventType)
        {
            if (firedGameEventCounts.ContainsKey(eventType) && firedGameEventCounts[eventType] > 0)
            {
                firedGameEventCounts[eventType]--;
            }

            onBreadcrumbUpdate.SafeInvoke(eventType);
        }

        public void ConsumeAllEvents(GameEventType eventType)
        {
            // Writes the entry even for a type never received, adding it with 0.
            firedGameEventCounts[eventType] = 0;
            onBreadcrumbUpdate.SafeInvoke(eventType);
        }

        public int GetEventCount(GameEventType type)
        {
            return !firedGameEventCounts.ContainsKey(type) ? 0 : firedGameEventCounts[type];
        }

        /// <summary>
        /// Adds the counts of the given types. For example, with A=2 and B=1, the bundle [A, B, C]
        /// gives 3; a type listed twice is counted twice.
        /// </summary>
        public int GetEventCount(IEnumerable<GameEventType> eventBundle)
        {
            int count = 0;
            
            foreach (var eventType in eventBundle)
            {
                if (firedGameEventCounts.ContainsKey(eventType))
                {
                    count += firedGameEventCounts[eventType];
                }
            }
            
            return count;
        }

        public event Action<GameEventType> onBreadcrumbUpdate;

        public void DebugAllEvents()
        {
            Debug.Log("###Breadcrumb events### ");
            foreach (var pair in firedGameEventCounts)
            {
                Debug.Log("Event: " + pair.Key + ", val: " + pair.Value);
            }
        }
    }
}
