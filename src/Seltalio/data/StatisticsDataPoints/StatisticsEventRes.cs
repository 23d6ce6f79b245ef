/*
 * Defines the event names used throughout the statistics code. StatisticsManager passes them to
 * StatisticsStorage to read and clear an event's properties, and uses them as the event name sent
 * to Flurry, MixPanel and the statistics backend.
 */
using System;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

namespace Seltalio.data.StatisticsDataPoints
{
    public sealed class StatisticsEventRes
    {
        public const string Battle = "Battle";
        public const string EarnRate = "EarnRate";
        public const string RelicQuest = "RelicQuest";
        public const string Potions = "Potions";
        public const string CurrencySink = "CurrencySink";
        public const string RelicQuestEvent_Live = "RelicQuestEvent_Live";
        public const string SessionEvent_Live = "SessionEvent_Live";
        public const string InAppPurchaseEvent_Live = "InAppPurchaseEvent_Live";
        public const string TimeSpentInZoneEvent = "TimeSpentInZoneEvent";
        public const string MissionsCompleted = "MissionsCompleted";
    };
}
