/*
 * Describes a serializable world object that can be smashed. The data lives here, while the game
 * object and controller built by CreateVisual carry the visuals. SetupDestructable runs at the end
 * of CreateVisual and hooks the controller's smash and dissolve callbacks. A smash bumps a
 * statistic, fires a Break quest event, runs DoDestructibleAction (loot by default), removes the
 * map marker and marks the entity destroyed. CompareToValues treats Any as a wildcard for both
 * type and unique id.
 */
using System;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Seltalio.data
{
	[Serializable]
	public class Destructible : InGameEntity
	{
		public enum DestructibleType
		{
			None,
			Urn,
			/// <summary>
			/// Any is the wildcard value that CompareToValues accepts on either side of a
			/// comparison.
			/// </summary>
			Any = 7,
			Barrel = 8,
			Crate = 9,
			Corpse = 10,
            Healer = 11,
		}

		public enum UniqueDestructibleIdentifier
		{
			None,
			Any,
			Tutorial,
		}

		public sealed class CorruptionState : Seltalio.Common.Enums.CorruptionState
		{
			private CorruptionState()
			{
			}
		}

		public Destructible.DestructibleType type = DestructibleType.Urn;

		[NonSerialized]
		public GameObject destructibleGo;

		/// <summary>
		/// Not serialized, so it reads false after deserialization. SetupDestructable also clears
		/// it when visuals are rebuilt.
		/// </summary>
		[NonSerialized]
		private bool _destroyed;

		[NonSerialized]
		public DestructibleController destructibleController;

		[NonSerialized]
		private Action _onDestruct;

		[Obsolete("This is only included for legacy serialization")]
		[UsedImplicitly]
		public event Action OnDestruct
		{
			add
			{
				_onDestruct += value;
			}
			remove
			{
				_onDestruct -= value;
			}
		}

		private Action _onDissolved;

		public event Action onDissolved
		{
			add
			{
				_onDissolved += value;
			}
			remove
			{
				_onDissolved -= value;
			}
		}

		public Destructible.UniqueDestructibleIdentifier uniqueID;

		[NonSerialized]
		public int upperLimitlootAmount;

		[NonSerialized]
		public int lowerLimitlootAmount;

		public MaterialReward.MaterialType materialType;

		public bool destroyed
		{
			get
			{
				return _destroyed;
			}
		}

		/// <summary>
		/// Subclasses override this to change what a smash yields. The default hands the object to
		/// the hero's loot manager.
		/// </summary>
		protected virtual void DoDestructibleAction()
		{
			Hero.lootManager.LootDestructible(this, null, null, null);
		}

		protected override int CompareToValues(InGameEntity other)
		{
			int result = base.CompareToValues(other);
			if (result == 0 && other is Destructible)
			{
				Destructible destructible = (Destructible)other;
				// The entities match only if the base comparison is equal and both type and
				// uniqueID agree, with Any on either side matching anything. Any against Barrel
				// matches, but Urn against Barrel gives -1.
				bool typeMatches = this.type == destructible.type || this.type == Destructible.DestructibleType.Any || destructible.type == Destructible.DestructibleType.Any;
				bool uniqueIdMatches = this.uniqueID == destructible.uniqueID || this.uniqueID == Destructible.UniqueDestructibleIdentifier.Any || destructible.uniqueID == Destructible.UniqueDestructibleIdentifier.Any;
				if (typeMatches && uniqueIdMatches)
				{
					result = 0;
				}
				else
				{
					result = -1;
				}
			}
			return result;
		}

		public override string ToString()
		{
			return "{0}".Populate(new object[]
			{
				this.type
			});
		}

		public override void SetCorruption(bool enabled)
		{
			base.SetCorruption(enabled);
			// The base corruption state is always updated, but the controller is told only when a
			// visual exists.
			if (!base.hasVisual)
			{
				return;
			}
			if (enabled)
			{
				this.destructibleController.EnableCorruption();
			}
			else
			{
				this.destructibleController.DisableCorruption();
			}
		}

		public override void CreateVisual()
		{
			// Guards against building a second game object for the same entity.
			if (base.hasVisual)
			{
				return;
			}
			base.hasVisual = true;
			this.destructibleGo = DestructibleFactory.CreateDestructibleGameObject(this);
			this.SetupDestructable();
		}

		public override void DestroyVisual()
		{
			if (!base.hasVisual)
			{
				return;
			}
			base.hasVisual = false;
			// Deactivating first hides the object at once, because Unity defers the actual Destroy
			// to the end of the frame.
			this.destructibleGo.SetActive(false);
			this.destructibleGo.Destroy();
		}

		/// <summary>
		/// destructibleController must be set before this runs, since every step here dereferences
		/// it.
		/// </summary>
		public void SetupDestructable()
		{
			this.destructibleController.onDissolved += delegate()
			{
				this._onDissolved.SafeInvoke();
			};
			this.destructibleController.onSmashed += delegate()
			{
				Seltalio.data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.DestructiblesDestroyed++;
				QuestManager.FireQuestEvent(new DestructibleQuestEventArgs(this, DestructibleQuestEventArgs.DestructibleQuestEventAction.Break));
				this.DoDestructibleAction();
				this.onRemoveMapPoi.SafeInvoke();
				// The flag is set last, after loot and quest handling have already seen the object
				// as intact.
				this._destroyed = true;
			};
			// A destructible smashed earlier is put back to intact when its visuals are rebuilt,
			// so the broken state lasts only for the current visual.
			if (this._destroyed)
			{
				this.destructibleController.Reset();
				this._destroyed = false;
			}
			this.destructibleController.EnableVisualCue(this.hasVisualCue);
		}
	}
}
