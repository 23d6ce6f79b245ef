/*
 * Defines the entries of a post-combat celebration sequence. CelebrationItem can only be built
 * through its static factories, one per Kind, and each factory fills only the payload for its
 * kind, leaving the rest at default. CombatSummary carries level and XP figures for the XP entry
 * and can be filled from the current hero and combat state.
 */
using System;
using DG.Tweening;

using Seltalio.data;
using UnityEngine;

using Seltalio.Common.Extensions;
using Seltalio.UI;

namespace Seltalio.UI
{
	public struct CombatSummary
	{
		public int currentLevel;
		public int currentXP;
		public int gainedXP;
		public int totalCurrentLevelXP;
		public int totalNextLevelXP;
		public bool showVictoryWithXP;

		/// <summary>
		/// A struct constructor must assign every field, so the false branch sets everything to
		/// zero explicitly.
		/// </summary>
		public CombatSummary (bool initFromBackend)
		{
			showVictoryWithXP = false;
			if (initFromBackend) {
				currentLevel = Hero.level;
				currentXP = Hero.xp;
				// Enemy XP is rounded to a whole number here.
				gainedXP = CombatManager.enemyXp.RoundToInt ();
				totalCurrentLevelXP = Hero.currentLevelTotalXp;
				totalNextLevelXP = Hero.nextLevelTotalXp;
			} else {
				currentLevel = 0;
				currentXP = 0;
				gainedXP = 0;
				totalCurrentLevelXP = 0;
				totalNextLevelXP = 0;
			}
		}
	}

	public class CelebrationItem
	{
		public enum Kind {
			Loot,
			Victory,
			Defeat,
			XP
		}

		/// <summary>
		/// The private constructor forces callers through the factories, so kind always matches the
		/// payload.
		/// </summary>
		private CelebrationItem ()
		{
		}

		public Kind kind { get; private set; }
		public Loot loot { get; private set; }
		/// <summary>
		/// Unlike kind and loot, these two properties keep public setters and can be changed after
		/// the factory returns.
		/// </summary>
		public CombatSummary combatSummary{ get; set; }
		public System.Action defeatPreFadeOutAction { get; set; }

		public static CelebrationItem Loot (Loot loot)
		{
			var item = new CelebrationItem ();
			item.kind = Kind.Loot;
			item.loot = loot;
			return item;
		}

		public static CelebrationItem Victory ()
		{
			var item = new CelebrationItem ();
			item.kind = Kind.Victory;
			return item;
		}

		public static CelebrationItem Defeat (System.Action preFadeOutAction)
		{
			var item = new CelebrationItem ();
			item.kind = Kind.Defeat;
			item.defeatPreFadeOutAction = preFadeOutAction; 
			return item;
		}

		public static CelebrationItem XP (CombatSummary summary)
		{
			var item = new CelebrationItem ();
			item.kind = Kind.XP;
			item.combatSummary = summary;
			return item;
		}
	}
}
