/*
 * Pairs a Reward with a kind and an importance that default to Generic and Minor; only importance
 * can change after construction, and both the display name and the text form come from the reward.
 */
using Seltalio.Common.Extensions;

namespace Seltalio.data
{
    public class Loot
    {
        public Loot(Reward r, Importance lootImportance = Importance.Minor, Kind lootKind = Kind.Generic)
        {
            kind = lootKind;
            importance = lootImportance;
            reward = r;
        }

        public Kind kind { get; private set; }

        public Importance importance { get; set; }

        public Reward reward { get; private set; }

        public string displayName { get { return reward.displayName; } }

        public override string ToString()
        {
            // Example: a reward with amount 3 gives "3x" followed by its display name.
            return "{0}x{1}".Populate(reward.amount, reward.displayName);
        }

        public enum Importance
        {
            Minor,
            Major
        }

        public enum Kind
        {
            Generic,
            LevelUpBonus,
            Daily,
            RelicKey
        }
    }
}
