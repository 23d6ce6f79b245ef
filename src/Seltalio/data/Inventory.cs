/*
 * Keeps the player's currency and relic holdings in the player profile's data store and turns
 * every currency change into stats, quest events and notifications. Each currency property reads
 * the store on get. Its setter compares the new value with the stored one, reports a gain or a
 * spend, then writes the store. Callers may set lastMaterialQuestEventActionSource just before an
 * assignment to tag the event source, and the setter resets it to Any afterwards. The relic
 * property caches a Relic object and rebuilds it whenever the stored skeleton id or piece differs.
 */
using System;
using System.Runtime.CompilerServices;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.Controllers;

namespace Seltalio.data
{
    public class Inventory
    {
        private readonly DataStore<DataKey> _dataStore;
        /// <summary>
        /// One-shot tag for the next currency assignment: Purchased stops the earned stat from
        /// growing, and each setter resets the tag to Any after use.
        /// </summary>
        public MaterialQuestEventArgs.MaterialQuestEventActionSource lastMaterialQuestEventActionSource;
        private Relic _currentRelic;

        public Inventory()
        {
            // Requires Hero.playerProfile to be set before construction; the four handlers
            // registered below relay changes to the currency keys as onCurrencyChanged.
            _dataStore = Hero.playerProfile.dataStore;
            _dataStore.AddChangedHandler(DataKey.BlackIron, CurrencyChanged);
            _dataStore.AddChangedHandler(DataKey.Titanite, CurrencyChanged);
            _dataStore.AddChangedHandler(DataKey.DragonScale, CurrencyChanged);
            _dataStore.AddChangedHandler(DataKey.HardCurrency, CurrencyChanged);
        }

        public event Action onCurrencyChanged;

        public event Action<MaterialReward.MaterialType, int> onMaterialCharge;

        private void CurrencyChanged(DataKey key)
        {
            // The key argument is ignored, so subscribers receive no detail and must read the
            // values they need.
            onCurrencyChanged.SafeInvoke();
        }

        /// <summary>
        /// Unknown keys are logged and read as 0, unlike RemoveCurrency, which throws for them.
        /// </summary>
        public int GetCurrency(DataKey key)
        {
            switch (key)
            {
                case DataKey.Titanite:
                    return titanite;
                case DataKey.HardCurrency:
                    return hardCurrency;
                case DataKey.BlackIron:
                    return blackIron;
                case DataKey.DragonScale:
                    return dragonScales;
                default:
                    Log.Error("Tried to access a currency that isn't a currency!");
                    return 0;
            }
        }

        /// <summary>
        /// Subtracts through the matching property, so the setter's spend reporting still runs, or
        /// its collect reporting when value is negative; the result is not clamped at zero.
        /// </summary>
        public void RemoveCurrency(DataKey key, int value)
        {
            switch (key)
            {
                case DataKey.Titanite:
                    titanite -= value;
                    break;
                case DataKey.HardCurrency:
                    hardCurrency -= value;
                    break;
                case DataKey.BlackIron:
                    blackIron -= value;
                    break;
                case DataKey.DragonScale:
                    dragonScales -= value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("key");
            }
        }

        public int blackIron
        {
            get { return _dataStore.GetValue<int>(DataKey.BlackIron); }
            set
            {
                // The getter rereads the store, so each (value - blackIron) here is the difference
                // from the still-unchanged stored amount, and the store write comes last to keep
                // these deltas correct. Example: a stored 100 assigned 70 gives
                // onMaterialCharge(BlackIron, 30) and a Spend event of 30.
                if (value - blackIron > 0)
                {
                    if (lastMaterialQuestEventActionSource != MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased)
                        Hero.statManager[Stat.TotalBlackIronEarned] += (value - blackIron);
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.BlackIron, (value - blackIron), 
                    MaterialQuestEventArgs.MaterialQuestEventAction.Collect, 
                    lastMaterialQuestEventActionSource));
                }
                else
                {
                    // A zero change also lands here, firing onMaterialCharge and a Spend event
                    // with amount 0.
                    onMaterialCharge.SafeInvoke(MaterialReward.MaterialType.BlackIron, UnityEngine.Mathf.Abs(value - blackIron));
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.BlackIron, 
                    UnityEngine.Mathf.Abs(value - blackIron), MaterialQuestEventArgs.MaterialQuestEventAction.Spend, 
                    lastMaterialQuestEventActionSource));
                }
                // Reset before the write so the tag covers only this one assignment.
                lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Any;
                _dataStore.SetValue(DataKey.BlackIron, value);
            }
        }

        public int dragonScales
        {
            get { return _dataStore.GetValue<int>(DataKey.DragonScale); }
            set
            {
                // Follows the same flow as blackIron. A positive delta is a Collect that also adds
                // to TotalDragonScalesEarned unless Purchased; otherwise it is a charge plus a
                // Spend by the absolute difference.
                if (value - dragonScales > 0)
                {
                    if (lastMaterialQuestEventActionSource != MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased)
                    Hero.statManager[Stat.TotalDragonScalesEarned] += (value - dragonScales);
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.DragonScale, 
                    (value - dragonScales), MaterialQuestEventArgs.MaterialQuestEventAction.Collect,
                    lastMaterialQuestEventActionSource));
                }
                else
                {
                    onMaterialCharge.SafeInvoke(MaterialReward.MaterialType.DragonScale, UnityEngine.Mathf.Abs(value - dragonScales));
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.DragonScale, 
                    UnityEngine.Mathf.Abs(value - dragonScales), MaterialQuestEventArgs.MaterialQuestEventAction.Spend,
                    lastMaterialQuestEventActionSource));
                }
                lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Any;
                _dataStore.SetValue(DataKey.DragonScale, value);
            }
        }

        public int titanite
        {
            get { return _dataStore.GetValue<int>(DataKey.Titanite); }
            set
            {
                // Follows the same flow as blackIron, with gains added to TotalTitaniteEarned
                // unless the source is Purchased.
                if (value - titanite > 0)
                {
                    if (lastMaterialQuestEventActionSource != MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased)
                        Hero.statManager[Stat.TotalTitaniteEarned] += (value - titanite);
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.Titanite, (value - titanite), 
                    MaterialQuestEventArgs.MaterialQuestEventAction.Collect,
                    lastMaterialQuestEventActionSource));
                }
                else
                {
                    onMaterialCharge.SafeInvoke(MaterialReward.MaterialType.Titanite, UnityEngine.Mathf.Abs(value - titanite));
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.Titanite, UnityEngine.Mathf.Abs(value - titanite),
                    MaterialQuestEventArgs.MaterialQuestEventAction.Spend,
                    lastMaterialQuestEventActionSource));
                }
                lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Any;
                _dataStore.SetValue(DataKey.Titanite, value);
            }
        }

        public int hardCurrency
        {
            get { return _dataStore.GetValue<int>(DataKey.HardCurrency); }
            set
            {
                // Uses the same gain and spend reporting as the other currencies, but gains add to
                // TotalMaterialsEarned. This setter also saves the profile if dirty after the
                // write.
                if (value - hardCurrency > 0)
                {
                    if (lastMaterialQuestEventActionSource != MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased)
                        Hero.statManager[Stat.TotalMaterialsEarned] += (value - hardCurrency); // Hard currency hold TotalMatsEarned and TotalMatsSpent information
                            
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.HardCurrency, 
                    (value - hardCurrency), MaterialQuestEventArgs.MaterialQuestEventAction.Collect,
                    lastMaterialQuestEventActionSource));
                }
                else
                {
                    onMaterialCharge.SafeInvoke(MaterialReward.MaterialType.HardCurrency, UnityEngine.Mathf.Abs(value - hardCurrency));
                    QuestManager.FireQuestEvent(new MaterialQuestEventArgs(MaterialReward.MaterialType.HardCurrency, 
                    UnityEngine.Mathf.Abs(value - hardCurrency), MaterialQuestEventArgs.MaterialQuestEventAction.Spend,
                    lastMaterialQuestEventActionSource));
                }
                lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Any;
                _dataStore.SetValue(DataKey.HardCurrency, value);
                Hero.playerProfile.SaveIfDirty();
            }
        }

        public Relic relic
        {
            get
            {
                // Both keys must be set: an empty skeleton id or Piece.None means no relic and
                // yields null.
                string skeletonId = _dataStore.GetValue<string>(DataKey.RelicSkeleton);
                var piece = (Relic.Piece)_dataStore.GetValue<int>(DataKey.RelicPiece);

                if (string.IsNullOrEmpty(skeletonId) || piece == Relic.Piece.None)
                    return null;
                if (_currentRelic != null)
                {
                    // The cache is dropped when the store holds a different skeleton or piece, so
                    // changes made to the store without this setter still produce a matching
                    // Relic.
                    if (_currentRelic.skeletonId != skeletonId || _currentRelic.piece != piece)
                        _currentRelic = null;
                }
                // Reuses the cached instance across reads while the stored pair is unchanged, so
                // callers see the same Relic object.
                if (_currentRelic == null)
                    _currentRelic = new Relic(skeletonId, piece);

                return _currentRelic;
            }
            set
            {
                // Every non-null assignment counts as a found relic; clearing it with null does not.
                if (value != null)
                    Hero.statManager[Stat.TotalRelicsFound] += 1;
                _currentRelic = value;
                if (_currentRelic == null)
                {
                    // Clearing writes an empty skeleton id, which alone makes the getter return
                    // null, and piece 0.
                    _dataStore.SetValue(DataKey.RelicSkeleton, string.Empty);
                    _dataStore.SetValue(DataKey.RelicPiece, 0);
                }
                else
                {
                    _dataStore.SetValue(DataKey.RelicSkeleton, _currentRelic.skeletonId);
                    _dataStore.SetValue(DataKey.RelicPiece, (int)_currentRelic.piece);
                }
                // Saves only after both keys are written, so the stored skeleton id and piece are
                // persisted together.
                Hero.playerProfile.SaveIfDirty();
            }
        }
    }
}
