/*
 * Gives indexed access to game stats that live in the current player profile, and runs per-stat
 * change handlers when a value is written. Writes mark the profile dirty before the handlers run.
 */
namespace Seltalio.data {
    using System;
    using System.Collections.Generic;
    using Seltalio.Common.Extensions;

    /// <summary>
    /// stat Manager.
    /// </summary>
    public class StatManager {
        /// <summary>
        /// Handlers belong to this instance, while the values themselves are stored on the profile.
        /// </summary>
        private readonly Dictionary<Stat, Action<Stat, int>> _statChangedHandlers = new Dictionary<Stat, Action<Stat, int>>();

        private Dictionary<Stat, int> _stats {
            get { return Hero.playerProfile.gameStats; }
            set { Hero.playerProfile.gameStats = value; }
        }

        /// <summary>
        /// A stat that was never set reads as 0, and reading it does not add it to the dictionary.
        /// </summary>
        public int this[Stat stat] {
            get {
                if (_stats.ContainsKey(stat)) {
                    return _stats[stat];
                }

                return 0;
            }
            set {
                // The value is stored and the profile is marked dirty before the handlers are
                // notified.
                _stats[stat] = value;
                Hero.playerProfile.MakeDirty();

                if (_statChangedHandlers.ContainsKey(stat)) {
                    _statChangedHandlers[stat].SafeInvoke(stat, value);
                }
            }
        }

        public void AddStatChangedHandler(Stat stat, Action<Stat, int> handler) {
            if (_statChangedHandlers.ContainsKey(stat)) {
                // Handlers are combined, so several listeners on one stat are each invoked.
                _statChangedHandlers[stat] += handler;
            }
            else {
                _statChangedHandlers[stat] = handler;
            }
        }

        public void RemoveStatChangedHandler(Stat stat, Action<Stat, int> handler) {
            // Removing a handler from a stat that has none registered does nothing.
            if (_statChangedHandlers.ContainsKey(stat)) {
                _statChangedHandlers[stat] -= handler;
            }
        }
    }
}
