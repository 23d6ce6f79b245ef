/*
 * Represents a dungeon entrance in the world. When opened it decides which tribe, theme and
 * structure lie behind it, and when the player enters it loads that dungeon. ConnectPresentation
 * binds a scene controller and subscribes to its enter and proximity callbacks. CreateVisual syncs
 * the controller's open and corruption state with this data, and DestroyVisual drops the
 * controller and any name tag. OnEnterDungeon turns the chosen structure into a Dungeon on the
 * current zone and starts LoadDungeon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Seltalio.data
{
	[Serializable]
	public class DungeonEntrance : TribalEntity
	{
		/// <summary>
		/// Set only by the constructor and serialized. It is read by CompareToValues and passed to
		/// each Dungeon this entrance creates.
		/// </summary>
		[SerializeField]
		[UniqueIdentifier]
		private string _dungeonEntranceId;

		public GameObject dungeonEntranceGo;

		[NonSerialized]
		[HideInInspector]
		public DungeonEntranceController dungeonEntranceController;

		/// <summary>
		/// Set through SetZoneId. OpenEntrance uses it to reach this zone's spawn manager, and
		/// IsActiveZone compares it with the current zone.
		/// </summary>
		[NonSerialized]
		private Zone.ZoneId _zoneId;

		[NonSerialized]
		private Action<QuestEventArgs> _onReleaseFromObjective;

		public Vector3 position = Vector3.zero;

		public DungeonData.DungeonType dungeonType;

		public bool hidden;

		/// <summary>
		/// Not serialized, so it reads None after deserialization.
		/// </summary>
		[NonSerialized]
		public DungeonData.UniqueDungeonIdentifier uniqueID;

		/// <summary>
		/// Not serialized, so after deserialization the entrance counts as closed until
		/// OpenEntrance runs again.
		/// </summary>
		[NonSerialized]
		public bool opened;

		/// <summary>
		/// Holds the pooled name tag. Null means none is held, and ReleaseNameTag returns the tag
		/// to the pool.
		/// </summary>
		private NameTag _cachedNameTagInternal;

		public DungeonEntrance(string dungeonEntranceId)
		{
			_dungeonEntranceId = dungeonEntranceId;
		}

		public event Action<QuestEventArgs> onReleaseFromObjective
		{
			add
			{
				_onReleaseFromObjective += value;
			}
			remove
			{
				_onReleaseFromObjective -= value;
			}
		}

		/// <summary>
		/// Each entry is resolved through DungeonData.GetDungeonStructure, so it may hold a
		/// structure id or a dungeon name.
		/// </summary>
		public List<string> potentialDungeonGUIDs = new List<string>();

		public void SetZoneId(Zone.ZoneId zoneId)
		{
			_zoneId = zoneId;
		}

		public string dungeonEntranceId
		{
			get
			{
				return _dungeonEntranceId;
			}
		}

		public DorteVan.DungeonStructure currentStructure
		{
			get;
			set;
		}

		public DungeonData.DungeonTheme theme
		{
			get;
			set;
		}

		public void ReleaseFromObjective(QuestEventArgs owner)
		{
			_onReleaseFromObjective.SafeInvoke(owner);
		}

		/// <summary>
		/// Sets the state CreateVisual later applies to the controller. A tribe of Any or None is
		/// replaced by a random concrete tribe. A guardian spawns only when guardianId is set and
		/// the Chance roll on guardianSpawnChance succeeds. SetZoneId must have been called first
		/// for that spawn to find the zone.
		/// </summary>
		public void OpenEntrance(int corruptedState, DungeonData.DungeonSize sizeRequirement)
		{
			opened = true;
			corruptionState = corruptedState;
			if (tribe == EnemyData.Tribe.Any || tribe == EnemyData.Tribe.None)
			{
				ChooseTribe(tribe);
			}
			if (!string.IsNullOrEmpty(guardianId) && DungeonData.dungeonBalanceSheetData.guardianSpawnChance.Chance())
			{
				GameController.world.zones[_zoneId].enemySpawnManager.SpawnGuardian(guardianId, EnemyData.EnemyType.Blocker);
			}
			SelectDungeon(sizeRequirement);
		}

		public void CloseEntrance()
		{
			opened = false;
		}

		/// <summary>
		/// The theme is picked uniformly from all DungeonTheme values. Size Any keeps each
		/// candidate whose size is unlocked, and any other size keeps exact matches. Example: Small
		/// (unlocked) and Large (locked) with Any keep only Small, while a request for Medium
		/// matches nothing. In that case a random candidate is used regardless of size or unlock.
		/// Each guid must resolve, since its structure is dereferenced.
		/// </summary>
		private void SelectDungeon(DungeonData.DungeonSize sizeRequirement)
		{
			Array values = Enum.GetValues(typeof(DungeonData.DungeonTheme));
			theme = (DungeonData.DungeonTheme)values.GetValue(KRandom.Range(0, values.Length));
			List<DorteVan.DungeonStructure> matchingStructures = new List<DorteVan.DungeonStructure>();
			foreach (string guid in potentialDungeonGUIDs)
			{
				DorteVan.DungeonStructure dungeonStructure = DungeonData.GetDungeonStructure(guid);
				if (sizeRequirement == DungeonData.DungeonSize.Any && DungeonData.IsDungeonSizeUnlocked(dungeonStructure.dungeonSize))
				{
					matchingStructures.Add(dungeonStructure);
				}
				if (dungeonStructure.dungeonSize == sizeRequirement)
				{
					matchingStructures.Add(dungeonStructure);
				}
			}
			if (matchingStructures.Count > 0)
			{
				currentStructure = matchingStructures.GetRandomElement<DorteVan.DungeonStructure>();
			}
			else
			{
				currentStructure = DungeonData.GetDungeonStructure(potentialDungeonGUIDs.GetRandomElement<string>());
			}
		}

		public override void CreateVisual()
		{
			// Acts only when a controller is connected and its open state differs from opened.
			// Corruption is applied only on the switch to open.
			if (dungeonEntranceController != null)
			{
				if (opened && !dungeonEntranceController.open)
				{
					dungeonEntranceController.OpenDungeon();
					if (corruptionState == CORRUPTED)
					{
						dungeonEntranceController.EnableCorruption();
					}
					else
					{
						dungeonEntranceController.DisableCorruption();
					}
				}
				else if (!opened && dungeonEntranceController.open)
				{
					dungeonEntranceController.CloseDungeon();
				}
			}
		}

		public override void DestroyVisual()
		{
			// The tag is released before the controller reference is dropped, because requesting a
			// tag needs the controller's pivot.
			ReleaseNameTag();
			dungeonEntranceController = null;
			dungeonEntranceGo = null;
		}

		public void ConnectPresentation(DungeonEntranceController dec)
		{
			dungeonEntranceController = dec;
			dungeonEntranceController.entrance = this;
			dungeonEntranceGo = dungeonEntranceController.gameObject;
			// Links the controller and this entity both ways and takes the position from the
			// controller's local position before subscribing.
			position = dungeonEntranceController.gameObject.transform.localPosition;
			SetUpCallBacks();
		}

		/// <summary>
		/// A concrete tribe is kept as given. Any or None is replaced by a uniform pick among the
		/// other Tribe values.
		/// </summary>
		public void ChooseTribe(EnemyData.Tribe objectiveTribe)
		{
			tribe = objectiveTribe;
			if (tribe == EnemyData.Tribe.Any || tribe == EnemyData.Tribe.None)
			{
				if (tribe == EnemyData.Tribe.Any || tribe == EnemyData.Tribe.None)
				{
					List<EnemyData.Tribe> tribes = ((IEnumerable<EnemyData.Tribe>)Enum.GetValues(typeof(EnemyData.Tribe))).ToList<EnemyData.Tribe>();
					tribes.Remove(EnemyData.Tribe.Any);
					tribes.Remove(EnemyData.Tribe.None);
					tribe = tribes.GetRandomElement<EnemyData.Tribe>();
				}
			}
		}

		private void SetUpCallBacks()
		{
			if (dungeonEntranceController != null)
			{
				// onEnterDungeon is assigned and replaces any earlier handler, while the proximity
				// handlers are added with +=.
				dungeonEntranceController.onEnterDungeon = new Action(OnEnterDungeon);
				dungeonEntranceController.onLeaveProximty += new Action(OnLeaveProximity);
				dungeonEntranceController.onFarProximity += new Action(OnFarProximity);
				dungeonEntranceController.onNearProximity += new Action(OnNearProximity);
				dungeonEntranceController.onAttackProximity += new Action(OnAttackProximity);
			}
		}

		private bool ContainsSize(DungeonData.DungeonSize size)
		{
			foreach (string guid in potentialDungeonGUIDs)
			{
				DorteVan.DungeonStructure dungeonStructure = DungeonData.GetDungeonStructure(guid);
				if (dungeonStructure.dungeonSize == size)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsActiveZone()
		{
			return _zoneId == GameController.world.currentZone.zoneId;
		}

		/// <summary>
		/// currentStructure must already be chosen by OpenEntrance. The new Dungeon records zone,
		/// region and corruption and becomes currentZone.currentDungeon, which LoadDungeon reads at
		/// its end. The coroutine is hosted on UIController.instance.
		/// </summary>
		private void OnEnterDungeon()
		{
			Zone currentZone = GameController.world.currentZone;
			Dungeon dungeon = new Dungeon(currentStructure.dungeonName, _dungeonEntranceId, tribe, currentStructure.dungeonSize, theme, this);
			dungeon.zoneId = GameController.world.currentZone.zoneId;
			dungeon.regionId = location.regionId;
			dungeon.isCorrupted = (corruptionState == CORRUPTED);
			currentZone.currentDungeon = dungeon;
			GameController.world.currentZone.EnterDungeon(null);
			UIController.instance.StartCoroutine(LoadDungeon());
		}

		private IEnumerator LoadDungeon()
		{
			// emptyScene replaces the current scene. Then the theme's scene (DungeonLava or
			// DungeonRuin) loads asynchronously, checked once per frame, before the level is built
			// from currentStructure.
			SceneManager.LoadScene("emptyScene");
			AsyncOperation loader = SceneManager.LoadSceneAsync("Dungeon" + theme);
			while (!loader.isDone)
			{
				yield return null;
			}
			DungeonLoader.GetInstance().LoadLevel(theme, currentStructure);
			Hero.SetExplorationHero();
			GameHandler.GetInstance.StopLoadingNextFrame = 48;
			// Ambient sounds are refreshed only when both the sound manager and its player exist.
			if (Singleton<SoundManager>.GetInstance != null)
			{
				if (Singleton<SoundManager>.GetInstance.GetSoundPlayer() != null)
				{
					Singleton<SoundManager>.GetInstance.GetSoundPlayer().UpdateAmbientSounds();
				}
			}
			GameController.world.currentZone.currentDungeon.enemySpawnManager.LoadCombatPointsForDungeon();
			yield break;
		}

		public string GetDungeonName()
		{
			return DungeonData.GetDisplayNameForTribe(tribe, GetDungeonSize(), 1);
		}

		public string GetShortName()
		{
			return DungeonData.GetDisplayNameForDungeonSize(GetDungeonSize());
		}

		public DungeonData.DungeonSize GetDungeonSize()
		{
			// Before a structure is chosen, the entrance reports Medium, which also shapes its
			// names.
			if (currentStructure == null)
			{
				return DungeonData.DungeonSize.Medium;
			}
			return currentStructure.dungeonSize;
		}

		/// <summary>
		/// True when any candidate resolves to a structure of the given size. Every guid must
		/// resolve.
		/// </summary>
		public bool ContainsDungeonLayoutSize(DungeonData.DungeonSize size)
		{
			foreach (string guid in potentialDungeonGUIDs)
			{
				DorteVan.DungeonStructure dungeonStructure = DungeonData.GetDungeonStructure(guid);
				if (dungeonStructure.dungeonSize == size)
				{
					return true;
				}
			}
			return false;
		}

		public EnemyData.Difficulty GetDungeonDifficulty()
		{
			// Uses the current zone's difficulty for this tribe, which need not be the zone stored
			// in _zoneId.
			return GameController.world.currentZone.GetDifficultyForTribe(tribe);
		}

		public override string ToString()
		{
			return "{0} {1} dungeon entrance".Populate(new object[]
			{
				GetDungeonSize(),
				tribe
			});
		}

		public SpriteID GetLocationSprite()
		{
			return Dungeon.GetQuestBackground(theme);
		}

		protected override int CompareToValues(InGameEntity other)
		{
			// All four values must match exactly, with no wildcards. Position uses Unity's Vector3
			// ==, which allows a tiny tolerance.
			int result = base.CompareToValues(other);
			if (result == 0 && other is DungeonEntrance)
			{
				DungeonEntrance dungeonEntrance = (DungeonEntrance)other;
				bool idMatches = this._dungeonEntranceId.Equals(dungeonEntrance.dungeonEntranceId);
				bool typeMatches = this.dungeonType == dungeonEntrance.dungeonType;
				bool uniqueIdMatches = this.uniqueID == dungeonEntrance.uniqueID;
				bool positionMatches = this.position == dungeonEntrance.position;
				if (idMatches && typeMatches && uniqueIdMatches && positionMatches)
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

		private NameTag _cachedNameTag
		{
			get
			{
				// Requested from the pool on first use and anchored to the controller's
				// nameTagPivot, so a controller must be connected.
				return this._cachedNameTagInternal ?? (this._cachedNameTagInternal = UIController.instance.RequestNameTag(this.dungeonEntranceController.nameTagPivot, NameTag.Kind.Dungeon));
			}
		}

		private void ReleaseNameTag()
		{
			if (this._cachedNameTagInternal == null)
			{
				return;
			}
			// The state is reset before the tag goes back to the pool, and the reference is
			// cleared so the next use requests a fresh tag.
			this._cachedNameTagInternal.SetState(NameTag.State.NotSet);
			UIController.instance.ReleaseNameTag(this._cachedNameTagInternal);
			this._cachedNameTagInternal = null;
		}

		private void OnLeaveProximity()
		{
			ReleaseNameTag();
		}

		private void OnFarProximity()
		{
			PrepareNameTag();
		}

		private void OnNearProximity()
		{
			PrepareNameTag();
		}

		private void OnAttackProximity()
		{
			PrepareNameTag();
		}

		private void PrepareNameTag()
		{
			// All three proximity levels show the same detailed tag while the entrance is open. A
			// closed entrance gives its tag back instead.
			if (dungeonEntranceController.open)
			{
				_cachedNameTag.SetState(NameTag.State.Detail);
				_cachedNameTag.SetInformation(new NameTag.Payload
				{
					title = GetDungeonName(),
					isTrackingTarget = false,
					dungeonSize = GetDungeonSize().ToString(),
					dungeonEntrance = this
				});
			}
			else
			{
				ReleaseNameTag();
			}
		}
	}
}
