/*
 * Broadcasts game events to subscribers and groups event types into bundles that listeners can
 * test against.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.UI;

namespace Seltalio.data
{
    public static class GameEventData
    {
        /// <summary>
        /// Event types grouped for a codex listener; IsGameEventInBundle checks membership.
        /// </summary>
        public static readonly GameEventType[] codexBundle = new []
        {
            GameEventType.ArmorForgingCompleted, 
            GameEventType.HelmetForgingCompleted, 
            GameEventType.SwordForgingCompleted,
        };

        /// <summary>
        /// Event types grouped for a journal listener.
        /// </summary>
        public static readonly GameEventType[] journalBundle = new []
        {
            GameEventType.MissionComplete,
            GameEventType.DailyDemonReady,
            GameEventType.MainQuestProgress,
        };
    }

    public static class GameEventManager
    {
        public static event Action<GameEvent> onGameEventFired;

        /// <summary>
        /// Locks the explore screen breadcrumb for the type before raising onGameEventFired with a
        /// new GameEvent that wraps the type.
        /// </summary>
        public static void FireGameEvent(GameEventType gameEventType)
        {
            ExploreScreen.LockGameEventTypeBreadcrumb( gameEventType );
            onGameEventFired.SafeInvoke(new GameEvent(gameEventType));
        }

        /// <summary>
        /// Linear scan of the bundle that returns true on the first matching type; an empty bundle
        /// gives false, and a null bundle throws.
        /// </summary>
        public static bool IsGameEventInBundle(GameEvent gameEvent, GameEventType[] bundle)
        {
            foreach( GameEventType gameEventType in bundle )
            {
                if (gameEventType == gameEvent.gameEventType)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Immutable wrapper carrying only the event type.
    /// </summary>
    public class GameEvent
    {
        private readonly GameEventType _gameEventType;

        public GameEvent(GameEventType type)
        {
            _gameEventType = type;
        }

        public GameEventType gameEventType { get { return _gameEventType; } }
    }
}
