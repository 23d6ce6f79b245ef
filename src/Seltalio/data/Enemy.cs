/*
 * Models an enemy in the world: its saved identity (type, tribe, difficulty, unique id, daily and
 * relic flags) plus runtime life, level and visual state. CreateVisual builds the game object,
 * binds its EnemyController and subscribes to controller and quest events. DestroyVisual and Clean
 * undo those subscriptions and return the name tag. Proximity events drive a lazily requested name
 * tag, entering combat refreshes life before handing the enemy to CombatManager, and a kill fires
 * the map-marker and onKilled events. Several properties map flags and type to marker names and
 * icons in a fixed priority order.
 */
#define DEBUG_LEVEL_1
using System;
using System.Runtime.Serialization;
using Seltalio;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using UnityEngine;
using Seltalio.data.strings;
using Seltalio.UI;

namespace Seltalio.data
{
	[Serializable]
	public class Enemy : TribalEntity
	{
		public EnemyData.EnemyType type = EnemyData.EnemyType.None;
		public EnemyData.Difficulty difficulty;

		// instance
		[NonSerialized()]
		public float currentLife = 0;
		[NonSerialized()]
		private int _level = 0;
		public bool isDaily = false;
		public bool isGateKeeper = false;
		/// <summary>
		/// OptionalField lets data serialized before these fields existed still deserialize,
		/// leaving them at their defaults.
		/// </summary>
		[OptionalField]
		public bool isRelicBoss = false;
		[OptionalField]
		public bool overrideSpawnLevel = false;
		[OptionalField]
		public int manualSpawnLevel;
		[NonSerialized()]
		public bool debug = false;
		[NonSerialized()]
		public bool nonlootable = false;
		[NonSerialized()]
		public bool sequential = false;
		[NonSerialized()]
		public bool riftEnemy = false;
		/// <summary>
		/// Guards against subscribing twice. It is set only after SetUpCallBacks has wired the
		/// controller and quest manager, and RemoveCallbacks clears it.
		/// </summary>
		private bool _callbacksAttached = false;
		public bool useCustomDisplayName = false;
		[NonSerialized()]
		public GameObject enemyGo;
		[NonSerialized()]
		public EnemyController enemyController;
		public EnemyData.UniqueEnemyIdentifier uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet;
		public string enemyThemeId = string.Empty;
		/// <summary>
		/// -1 marks the cache as empty; maxLife recomputes whenever the stored value is zero or
		/// below.
		/// </summary>
		private float _cachedMaxLife = -1f;
		[NonSerialized]
		private NameTag _cachedNameTag;

		/// <summary>
		/// When true, OnEnterCombat restores full life before combat starts; when false, the enemy
		/// keeps any damage carried over.
		/// </summary>
		[NonSerialized()]
		public bool healsBeforeCombat = true;

		[field: NonSerialized]
		public event Action onKilled;

		public string displayNameKey = string.Empty;

		public float maxLife
		{
			get
			{
				// A computed value of zero or less is never treated as cached, so such a result is
				// recalculated on every read.
				if(_cachedMaxLife <= 0)
				{
					CacheMaxLife();
				}

				return _cachedMaxLife;
			}
		}

		public void CacheMaxLife()
		{
			_cachedMaxLife = EnemyData.CalculateMaxLife(this);
		}

		public int level 
		{
			get
			{ return _level; }
			set
			{ 
				// Refreshes the cache on every set, so maxLife is not left holding a value
				// computed before the level changed.
				_level = value;
				CacheMaxLife();
			}
		}

		public bool isNemesis { 
			get
			{
				// True for the eight nemesis identifiers, including corrupted stages and the
				// tutorial variant; any other id, NotSet included, gives false.
				switch (uniqueID)
				{
					case EnemyData.UniqueEnemyIdentifier.NemesisNonCorrupted:
					case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0:
					case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1:
					case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2:
					case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3:
					case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05:
					case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15:
					case EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial:
						return true;
				}
				
				return false;
			} 
		}

		public void Init()
		{
			// Reading maxLife computes the cache first if it is empty, so life starts full.
			currentLife = maxLife;
		}

		protected override int CompareToValues(InGameEntity other)
		{
			// A nonzero base result is returned unchanged; only a base match goes on to the
			// enemy-specific checks.
			int value = base.CompareToValues(other);

			if (value == 0 && other is Enemy)
			{
				Enemy e = (Enemy) other;
				// Type and tribe accept Any on either side as a wildcard, while the daily flag and
				// unique id must be equal. Example: type Any against Wanderer, with equal tribe,
				// id and daily flag, gives 0.
				bool typeOk = type == e.type || type == EnemyData.EnemyType.Any || e.type == EnemyData.EnemyType.Any;
				bool isDailyOk = isDaily == e.isDaily;
				bool uniqueIdOk = uniqueID == e.uniqueID;
				bool tribeOk = tribe == e.tribe || tribe == EnemyData.Tribe.Any || e.tribe == EnemyData.Tribe.Any;
				// The display key is compared only when this enemy uses a custom name. Only this
				// side's flag is checked, so swapping the operands can change the result.
				bool displayNameKeyIsOk = displayNameKey == e.displayNameKey || !useCustomDisplayName;
				bool success = typeOk && uniqueIdOk && isDailyOk && tribeOk && displayNameKeyIsOk;

				value = success ? 0 : -1;
			}

			return value;
		}
		
		public override string ToString()
		{
			// The difficulty colour and label come from the gap between the hero's level and this
			// enemy's level.
			DifficultyData.DifficultyLevel difficultyLevel = DifficultyData.GetDifficultyBasedOnLevelDifference(Hero.level, level);

			// Enemies with a unique id leave tribe and type out of the text.
			if (uniqueID != EnemyData.UniqueEnemyIdentifier.NotSet)
			{
				return "{0} at level {1} with tribe difficulty {2}; <color=#{3}>{4}</color>".Populate(
					displayName,
					level,
					difficulty,
					difficultyLevel.color.ToHexString(),
					difficultyLevel.name
				);
			}

			return "{0} [{1} {2}] at level {3} with tribe difficulty {4}; <color=#{5}>{6}</color>".Populate(
				displayName,
				tribe,
				type,
				level,
				difficulty,
				difficultyLevel.color.ToHexString(),
				difficultyLevel.name
			);
		}

		//////////////////////////////////////////////////////////

		public override void SetCorruption(bool enabled)
		{
			base.SetCorruption(enabled);

			// Without a visual there is no controller to update; SetupVisual applies the stored
			// corruption state when the visual is created later.
			if (hasVisual)
			{
				if (enabled)
				{
					enemyController.EnableCorruption();
				}
				else
				{
					enemyController.DisableCorruption();
				}
			}
		}

		private void OnEnterCombat()
		{			
			// The cache is refreshed before maxLife is read, so healing uses the current value.
			// Life is set before CombatManager.InitEnemy sees the enemy.
			CacheMaxLife();

			if(healsBeforeCombat)
			{
				currentLife = maxLife;
			}

			CombatManager.InitEnemy(this);
		}

		public string displayName
		{
			get
			{
				if(useCustomDisplayName)
				{
					if(displayNameKey.IsNullOrEmpty())
					{
						// Normalises a null key to empty before translation.
						displayNameKey = string.Empty;
					}

					return StringDB.Translate(displayNameKey);
				}
				else
				{
					return  EnemyData.GetEnemyName(this);
				}
			}
		}

		public string mapPoiName
		{
			get
			{
				// Checks run in priority order: daily, then nemesis, then enemies tied to the
				// hero's relic quest, then boss or minion types inside a dungeon; anything else
				// gets no marker. Example: a corrupted Wanderer inside a dungeon with no relic
				// quest yields PoiCorruptedMinionMap, while the same enemy outside a dungeon
				// yields null.
				if (isDaily)
					return "PoiDailyMap";

				if (isNemesis)
				{
					if (isCorrupted)
						return "PoiCorruptedNemesisMap";
					else
						return "PoiNemesisMap";
				}

				if(Hero.HasRelicQuest(this))
				{
					if(isRelicBoss)
					{
						return (isCorrupted ? "PoiCorruptedBossMap" : "PoiBossMap");
					}

					// A quest enemy of an unlisted type falls through to the dungeon check below.
					switch (type)
					{
						case EnemyData.EnemyType.ShardKeeper:
						case EnemyData.EnemyType.Primordial:
						case EnemyData.EnemyType.DungeonBoss:
							return (isCorrupted ? "PoiCorruptedBossMap" : "PoiBossMap");
	
						case EnemyData.EnemyType.Blocker:
						case EnemyData.EnemyType.Wanderer:
							return (isCorrupted ? "PoiCorruptedMinionMap" : "PoiMinionMap");
					}
				}
				
				if(Hero.isInsideDungeon)
				{
					switch (type)
					{
						case EnemyData.EnemyType.ShardKeeper:
						case EnemyData.EnemyType.Primordial:
						case EnemyData.EnemyType.DungeonBoss:
							return isCorrupted ? "PoiCorruptedBossMap" : "PoiBossMap";
					
						case EnemyData.EnemyType.Blocker:
						case EnemyData.EnemyType.Wanderer:
							return isCorrupted ? "PoiCorruptedMinionMap" : "PoiMinionMap";
					}
				}
				
				return null;
			}
		}

		public string compassPoiName
		{
			get
			{
				// Follows the same priority order as mapPoiName and returns the compass variant of
				// each marker.
				if (isDaily)
					return "PoiDailyCompass";

				if (isNemesis)
				{
					if (isCorrupted)
						return "PoiCorruptedNemesisCompass";
					else
						return "PoiNemesisCompass";
				}
				
				if(Hero.HasRelicQuest(this))
				{
					if(isRelicBoss)
					{
						return (isCorrupted ? "PoiCorruptedBossCompass" : "PoiBossCompass");
					}

					switch (type)
					{
						case EnemyData.EnemyType.ShardKeeper:
						case EnemyData.EnemyType.Primordial:
						case EnemyData.EnemyType.DungeonBoss:
							return isCorrupted ? "PoiCorruptedBossCompass" : "PoiBossCompass";
					
						case EnemyData.EnemyType.Blocker:
						case EnemyData.EnemyType.Wanderer:
							return isCorrupted ? "PoiCorruptedMinionCompass" : "PoiMinionCompass";
					}
				}

				if(Hero.isInsideDungeon)
				{
					switch (type)
					{
						case EnemyData.EnemyType.ShardKeeper:
						case EnemyData.EnemyType.Primordial:
						case EnemyData.EnemyType.DungeonBoss:
							return isCorrupted ? "PoiCorruptedBossCompass" : "PoiBossCompass";
							
						case EnemyData.EnemyType.Blocker:
						case EnemyData.EnemyType.Wanderer:
							return isCorrupted ? "PoiCorruptedMinionCompass" : "PoiMinionCompass";
					}
				}

				return null;
			}
		}
	
		/////////////////////
		// destroy/create the visual

		public override void CreateVisual ()
		{
			// Repeated calls are ignored, so the game object and callbacks are created only once
			// per visual.
			if (hasVisual)
				return;

			enemyGo = EnemyFactory.CreateEnemyGameObject(this);
			SetupVisual();
			hasVisual = true;
		}

		public override void DestroyVisual ()
		{
			if (!hasVisual)
				return;
			
			// Callbacks are detached before the game object goes away, so controller and quest
			// events no longer reach this enemy.
			RemoveCallbacks();
			ReleaseNameTag();
			
			if (enemyController != null)
			{
				enemyController.DisableCorruption();
			}
			
			if (enemyGo != null)
			{
				enemyGo.SetActive(false);
				enemyGo.Destroy();
			}

			hasVisual = false;
		}
		
		public void SetupVisual()
		{
			// The controller must be bound before callbacks are attached, because SetUpCallBacks
			// returns early when no controller is set.
			SetupController();
			SetUpCallBacks();
			
			// Corruption is reapplied from the stored state, so a newly created visual matches the
			// enemy's current corruption.
			if (corruptionState == CORRUPTED)
			{
				enemyController.EnableCorruption();
			}
			else
			{
				enemyController.DisableCorruption();
			}
		}

		private void SetupController()
		{
			// The controller reference survives DestroyVisual, so it is reused only while it still
			// belongs to the current game object and looked up again otherwise.
			if(enemyController == null || enemyController.gameObject != enemyGo)
			{
				enemyController = enemyGo.GetComponent<EnemyController>();
			}

			// The back reference is set on every setup, including when an existing controller is
			// reused.
			enemyController.enemy = this;
			enemyController.UpdatePlayer();
		}
		
		private void SetUpCallBacks()
		{
			// A second call while attached only logs an error and leaves the existing
			// subscriptions in place. A missing controller leaves the flag false, so a later call
			// can retry.
			if (!_callbacksAttached)
			{
				if (enemyController == null)
				{
					return;
				}

				// The combat and kill handlers are assigned, replacing any earlier handler, while
				// the proximity handlers are added alongside others.
				enemyController.onEnterCombat = OnEnterCombat;
				enemyController.onEnemyKilled = HandleKilled;
				enemyController.onLeaveProximty += OnLeaveProximity;
				enemyController.onFarProximity += OnFarProximity;
				enemyController.onNearProximity += OnNearProximity;
				enemyController.onAttackProximity += OnAttackProximity;

				Hero.questManager.OnActivateMainQuest += ReceiveQuestUpdate;
				Hero.questManager.OnDailyQuestStateChange += ReceiveDailyQuestUpdate;

				_callbacksAttached = true;
			}
			else
			{
				Log.Error("Callbacks are already attached");
			}
		}

		private void RemoveCallbacks()
		{
			if (!_callbacksAttached)
			{
				return;
			}
			
			// Quest manager handlers are removed even when the controller is already gone.
			if (enemyController != null)
			{
				enemyController.onEnterCombat = null;
				enemyController.onEnemyKilled = null;
				enemyController.onLeaveProximty -= OnLeaveProximity;
				enemyController.onFarProximity -= OnFarProximity;
				enemyController.onNearProximity -= OnNearProximity;
				enemyController.onAttackProximity -= OnAttackProximity;
			}

			Hero.questManager.OnActivateMainQuest -= ReceiveQuestUpdate;
			Hero.questManager.OnDailyQuestStateChange -= ReceiveDailyQuestUpdate;

			_callbacksAttached = false;
		}

		private void HandleKilled()
		{
			// A nemesis killed during an active rift fires neither the map-marker event nor the
			// kill event here.
			if (GameInterface.ActiveRift != null && isNemesis)
				return;

			// Debug enemies only lose their visual and fire no events.
			if (debug)
			{
				DestroyVisual();
				return;
			}

			onRemoveMapPoi.SafeInvoke();
			onKilled.SafeInvoke();
		}

		private void ReceiveQuestUpdate()
		{
			// Refreshes the name tag as a tracking target, but only when the feature with this id
			// is unlocked. Reading cachedNameTag requests a tag if none is held.
			if(hasVisual && FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"))
			{
				cachedNameTag.SetInformation(new NameTag.Payload{ isTrackingTarget = true, enemy = this });
			}
		}

		private void ReceiveDailyQuestUpdate(DailyQuestManager.State state)
		{
			// Only daily enemies respond to daily quest changes.
			if(isDaily && hasVisual && FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"))
			{
				cachedNameTag.SetInformation(new NameTag.Payload{ isTrackingTarget = true, enemy = this });
			}
		}

		public SpriteID nameTagIcon
		{
			get
			{
				// Priority runs daily, nemesis, boss types, relic boss, and finally the minion
				// icon for everything else; each has a corrupted variant except daily.
				if (isDaily)
				{
					return SpriteID.ZSortedAtlas_icon_tag_daily;
				}
			
				if (isNemesis)
				{
					return isCorrupted ? SpriteID.ZSortedAtlas_icon_tag_corrupted_nemesis : SpriteID.ZSortedAtlas_icon_tag_nemesis;
				}

				switch (type)
				{
					case EnemyData.EnemyType.ShardKeeper:
					case EnemyData.EnemyType.Primordial:
					case EnemyData.EnemyType.DungeonBoss:
						return isCorrupted ? SpriteID.ZSortedAtlas_icon_tag_corrupted_boss : SpriteID.ZSortedAtlas_icon_tag_boss;
				}

				if(isRelicBoss)
				{
					return isCorrupted ? SpriteID.ZSortedAtlas_icon_tag_corrupted_boss : SpriteID.ZSortedAtlas_icon_tag_boss;
				}
				else
				{
					return isCorrupted ? SpriteID.ZSortedAtlas_icon_tag_corrupted_minion : SpriteID.ZSortedAtlas_icon_tag_minion;
				}
			}
		}

		public SpriteID combatIcon
		{
			get
			{
				// Daily enemies share the boss combat icon.
				if(isDaily)
				{
					return SpriteID.HighResAtlas_combat_icon_boss;
				}
				
				if(isNemesis)
				{
					return SpriteID.HighResAtlas_combat_icon_nemesis;	
				}

				switch (type)
				{
					case EnemyData.EnemyType.ShardKeeper:
					case EnemyData.EnemyType.Primordial:
					case EnemyData.EnemyType.DungeonBoss:
						return SpriteID.HighResAtlas_combat_icon_boss;
				}

				return (isRelicBoss) ? SpriteID.HighResAtlas_combat_icon_boss : SpriteID.HighResAtlas_combat_icon_minion;
			}
		}

		public SpriteID glowIcon
		{
			get
			{
				// Only nemesis and relic bosses glow; all others get SpriteID.None.
				if(isNemesis)
				{
					return SpriteID.HighResAtlas_combat_glow_nemesis;
				}
				else if(isRelicBoss)
				{
					return SpriteID.HighResAtlas_combat_glow_boss;
				}

				return SpriteID.None;
			}
		}

		private void ReleaseNameTag()
		{
			if (_cachedNameTag == null)
			{
				return;
			}

			// Hides the tag and hands it straight back to UIController, then drops the reference
			// so the next read requests a new tag.
			_cachedNameTag.SetState(NameTag.State.Hidden);
			UIController.instance.ReleaseNameTag(_cachedNameTag);
			_cachedNameTag = null;
		}
		
		private void HideAndReleaseNameTag()
		{
			if (_cachedNameTag == null)
			{
				return;
			}

			// Unlike ReleaseNameTag, this only sets the Release state and drops the reference,
			// without calling UIController.ReleaseNameTag.
			_cachedNameTag.SetState(NameTag.State.Release);
			_cachedNameTag = null;
		}

		private NameTag cachedNameTag
		{
			get
			{
				if (_cachedNameTag == null)
				{
					// The kind is chosen once, when the tag is requested: daily wins over
					// corrupted, otherwise a plain enemy tag is used. A later corruption change
					// keeps the old kind until the tag is released.
					NameTag.Kind kind = NameTag.Kind.Enemy;

					if (isDaily)
					{
						kind = NameTag.Kind.DailyEnemy;
					}
					else if (isCorrupted)
					{
						kind = NameTag.Kind.CorruptedEnemy;
					}

					// Relies on enemyController being set, since its pivot anchors the tag.
					_cachedNameTag = UIController.instance.RequestNameTag(enemyController.nameTagPivot, kind);
				}

				return _cachedNameTag;
			}
		}
		
		private void OnLeaveProximity()
		{
			HideAndReleaseNameTag();
		}
		
		private void OnFarProximity()
		{
			if(FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"))
			{
				cachedNameTag.SetState(NameTag.State.Simple);
				cachedNameTag.SetInformation(new NameTag.Payload{ isTrackingTarget = true, enemy = this });
			}
		}
		
		private void OnNearProximity()
		{
			if(FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"))
			{
				cachedNameTag.SetState(NameTag.State.Detail);
				cachedNameTag.SetInformation(new NameTag.Payload{ isTrackingTarget = true, enemy = this });
			}

			// The quest event fires whether or not the name tag feature is unlocked.
			QuestManager.FireQuestEvent(new EnemyQuestEventArgs(this, EnemyQuestEventArgs.EnemyQuestEventAction.GoNearProximity));
		}

		private void OnAttackProximity()
		{
			// Entering attack range drops the name tag entirely.
			ReleaseNameTag();				
		}

		public void Clean()
		{
			// Unlike DestroyVisual, this leaves the game object and hasVisual as they are, and it
			// also resets the controller and the difficulty.
			RemoveCallbacks();
			ReleaseNameTag();
			
			if (enemyController != null)
			{
				enemyController.DisableCorruption();
				enemyController.ResetEnemy();
			}
			
			difficulty = EnemyData.Difficulty.None;
		}
    }
}
