/*
 * Fills a stats panel. SetBaseStats writes the attack, defense, life and crit labels, coloring
 * boosted values. SetShards shows each of three shard slots as filled, empty or hidden, depending
 * on whether its feature is unlocked and whether a shard is given. The two methods touch separate
 * widgets, so they can be called in any order.
 */
using System.Globalization;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	public class ShowcaseStats : MonoBehaviour
	{
		/// <summary>
		/// These feature IDs are passed to FeatureUnlockSystem, and each one gates the visibility
		/// of one shard slot.
		/// </summary>
		private const string HeroicShardFeature = "dc2c3f71-9b30-4010-8745-ea2066666f78";
		private const string PotionShardFeature = "596be992-4206-415d-96ac-d2132099da9b";
		private const string WrathShardFeature = "a9e892b4-2411-44ec-a8ae-c7fa803891db";

		[SerializeField] private UILabel _attackStatValue;
		[SerializeField] private UILabel _defenseStatValue;
		[SerializeField] private UILabel _lifeStatValue;
		[SerializeField] private UILabel _critStatValue;

		[SerializeField] private GameObject _shardSectionSeparator;
		
		[SerializeField] private GameObject _potionShardContainer;
		[SerializeField] private GameObject _potionEmptyContainer;
		[SerializeField] private UISprite _potionShardIcon;
		[SerializeField] private UILabel _potionShardName;
		[SerializeField] private UILabel _potionShardValue;
		
		[SerializeField] private GameObject _heroicShardContainer;
		[SerializeField] private GameObject _heroicEmptyContainer;
		[SerializeField] private UISprite _heroicShardIcon;
		[SerializeField] private UILabel _heroicShardName;
		[SerializeField] private UILabel _heroicShardValue;
		
		[SerializeField] private GameObject _wrathShardContainer;
		[SerializeField] private GameObject _wrathEmptyContainer;
		[SerializeField] private UISprite _wrathShardIcon;
		[SerializeField] private UILabel _wrathShardName;
		[SerializeField] private UILabel _wrathShardValue;

		/// <summary>
		/// Applied only to the attack label and to the max-life part of the life label.
		/// </summary>
		[FormerlySerializedAs("normalStatColor")]
		[SerializeField]
		private Color _normalStatColor = Color.white;
		[FormerlySerializedAs("boostedStatColor")]
		[SerializeField]
		private Color _boostedStatColor = Color.green;
		
		/// <summary>
		/// Attack arrives already formatted as a string. The other numbers are rounded and printed
		/// with the invariant culture, so the output does not depend on the device locale.
		/// </summary>
		public void SetBaseStats(string attack, bool attackBoosted, float defense, float currentLife, float maxLife, bool lifeBoosted, float crit)
		{
			_attackStatValue.SetText(attack);
			if (attackBoosted)
				_attackStatValue.color = _boostedStatColor;
			else
				_attackStatValue.color = _normalStatColor;

			_defenseStatValue.SetText(defense.Round().ToString(CultureInfo.InvariantCulture));
			// Only the max-life text is color-encoded, so the current-life number and the slash
			// keep the label's own color.
			_lifeStatValue.SetText(currentLife.Round().ToString(CultureInfo.InvariantCulture) + "/" + NGUIText.EncodeColor(maxLife.Round().ToString(CultureInfo.InvariantCulture), lifeBoosted ? _boostedStatColor : _normalStatColor));
			// Crit is a fraction scaled to a percentage. For example, 0.25 becomes 25 and shows as
			// "25 %".
			_critStatValue.SetText((crit * 100f).Round() + " %");
		}

		public void SetShards(Shard potion, Shard heroic, Shard wrath)
		{
			var heroicUnlocked = FeatureUnlockSystem.IsGameFeatureUnlocked(HeroicShardFeature);
			var potionUnlocked = FeatureUnlockSystem.IsGameFeatureUnlocked(PotionShardFeature);
			var wrathUnlocked = FeatureUnlockSystem.IsGameFeatureUnlocked(WrathShardFeature);

			// The separator appears if any shard feature is unlocked, even when all three shards
			// are null.
			_shardSectionSeparator.SetActive(heroicUnlocked || potionUnlocked || wrathUnlocked);

			// When the feature is locked, both containers hide. When it is unlocked, exactly one
			// shows: filled if a shard is given, empty otherwise.
			_heroicShardContainer.SetActive(heroic != null && heroicUnlocked);
			_heroicEmptyContainer.SetActive(heroic == null && heroicUnlocked);
			// Labels are written whenever a shard exists, even if a locked feature keeps its
			// container hidden.
			if (heroic != null)
			{
				Sprites.SelectSprite(_heroicShardIcon, heroic.icon);
				// Shows the short name followed by the level in parentheses.
				_heroicShardName.SetText("{0} ({1})", heroic.shortName, heroic.level);
				_heroicShardValue.SetText(heroic.effectDescription);
			}

			_potionShardContainer.SetActive(potion != null && potionUnlocked);
			_potionEmptyContainer.SetActive(potion == null && potionUnlocked);
			if (potion != null)
			{
				Sprites.SelectSprite(_potionShardIcon, potion.icon);
				_potionShardName.SetText("{0} ({1})", potion.shortName, potion.level);
				_potionShardValue.SetText(potion.effectDescription);
			}

			_wrathShardContainer.SetActive(wrath != null && wrathUnlocked);
			_wrathEmptyContainer.SetActive(wrath == null && wrathUnlocked);
			if (wrath != null)
			{
				Sprites.SelectSprite(_wrathShardIcon, wrath.icon);
				_wrathShardName.SetText("{0} ({1})", wrath.shortName, wrath.level);
				_wrathShardValue.SetText(wrath.effectDescription);
			}
		}
	}
}
