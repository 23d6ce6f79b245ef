/*
 * Holds the game's static quest catalogue and builds it from Unity resources. LoadQuestData reads
 * a QuestLoadingSettings asset and deserializes each enabled file with BinaryFormatter into a list
 * of chapters. It then sorts each chapter's quests by questType into main quests, tutorials and
 * Google Play achievements, numbering main quests by chapter. When no main quest results, two main
 * quests built in code are used instead. The lookups and LoadGooglePLayAchievements read the lists
 * filled here, so LoadQuestData has to run first; it appends without clearing, so each further
 * call adds every entry again.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data 
{
	public static class QuestData
	{
      private const string QUEST_DATA_RESOURCE_NAME = "Data/QuestLoadingSettings";

		/// <summary>
		/// Every chapter deserialized from any file, in load order and of all quest types;
		/// FindMainQuestChapter searches it.
		/// </summary>
		public static List<Chapter> chapters = new List<Chapter>();

        private static List<MainQuest> _mainQuests = new List<MainQuest>();
        /// <summary>
        /// Main-chapter quests and level-cap quests together, in load order.
        /// </summary>
        public static List<MainQuest> mainQuests { get { return _mainQuests; } }

		private static List<GPGSAchievement> _gpgsAchievements = new List<GPGSAchievement>();
		public static List<GPGSAchievement> gpgsAchievements { get { return _gpgsAchievements; } }

        /// <summary>
        /// Total Amount Of Objectives
        /// </summary>
        private static int _totalAmountOfObjectives = 0;

        /// <summary>
        /// Get progress of the game in percentages
        /// </summary>
        /// <returns></returns>
        public static float GetGameProgress()
        {
            // Float arithmetic: 7 of 30 objectives gives 23.33. Zero objectives (the fallback
            // quests never add to the total) gives 0.
            return _totalAmountOfObjectives == 0 ? 0f : Hero.playerProfile.totalAmountOfMainQuestObjCompleted * 100f / _totalAmountOfObjectives;
        }
		
		/// <summary>
		/// Counts level-cap quests too, since they share the list.
		/// </summary>
		public static int mainQuestCount { get { return _mainQuests.Count; } }

		/// <summary>
		/// Current chapter and quest progress for "email support".
		/// </summary>
		/// <returns></returns>
		public static string GetCurrentChapterQuestProgress()
		{
			// Chapter is stored zero-based and shown one-based: chapter 0, quest 3 gives "1:3", a
			// level-cap quest gives "0:-1", and no active main quest gives an empty string.
			return Hero.questManager.mainQuest != null ? (Hero.questManager.mainQuest.chapter + 1) + ":" + Hero.questManager.mainQuest.questNumber : string.Empty;
		}

		public static void LoadQuestData()
		{
			// A missing settings asset skips all file loading and leads straight to the built-in
			// quests below.
			object loadObject = Resources.Load( QUEST_DATA_RESOURCE_NAME );
			List<List<Chapter>> chaptersData = new List<List<Chapter>>();

			if ( loadObject != null )
			{
				QuestLoadingSettings questLoadingSettings = (QuestLoadingSettings) loadObject;
				for ( int i = 0; i < questLoadingSettings.questFiles.Count; i++ )
				{
					// Only entries flagged to load are read, in list order, and that order sets
					// the order of chapters and so the chapter and quest numbers.
					if ( questLoadingSettings.questFiles[i].load )
					{
						LoadMainQuestDataFile( questLoadingSettings.questFiles[i].path, chaptersData );
					}
				}

				// chapterIndex and questNumber run across all files, so the numbering continues
				// from one file into the next.
				int chapterIndex = 0;
                int questNumber = 1;

				for ( int i = 0; i < chaptersData.Count; i++ )
				{
					List<Chapter> chapterList = chaptersData[i];
					for ( int j = 0; j < chapterList.Count; j++ )
					{
						Chapter chapter = chapterList[j];
						for ( int c = 0; c < chapter.quests.Count; c++ )
						{
							// Each quest in a chapter is cast to the concrete type its chapter's
							// questType names, so a mismatched quest throws; chapters of any other
							// type are skipped.
							if ( chapter.questType == QuestType.MainQuest )
							{
								MainQuest mainQuest = (MainQuest) chapter.quests[c];
								// questType is set from the chapter, overriding whatever the file
								// stored on the quest.
								mainQuest.questType = QuestType.MainQuest;
								mainQuest.chapter = chapterIndex;
								mainQuest.questNumber = questNumber;
								SkeletonChpater skeletonchapterData = chapter as SkeletonChpater;
								if ( skeletonchapterData != null )
								{
									mainQuest.skletonId = skeletonchapterData.skeletonId;
								}
								_mainQuests.Add( mainQuest );
								questNumber++;
								// Only main-chapter quests add to the objective total used by
								// GetGameProgress.
								_totalAmountOfObjectives += mainQuest.questObjectives.Count;
							}
							else if ( chapter.questType == QuestType.Tutorial )
							{
								Tutorial tutorial = (Tutorial) chapter.quests[c];
								tutorial.questType = QuestType.Tutorial;
								TutorialManager.tutorials.Add( tutorial );
							}
							else if ( chapter.questType == QuestType.LevelCapQuest )
							{
								MainQuest mainQuest = (MainQuest) chapter.quests[c];
								mainQuest.questType = QuestType.LevelCapQuest;
								// -1 places these quests outside chapter numbering; they also add
								// nothing to the objective total.
								mainQuest.chapter = -1;
								mainQuest.questNumber = -1;
								_mainQuests.Add( mainQuest );
							}
							else if ( chapter.questType == QuestType.GooglePlayAchievement )
							{
								GPGSAchievement gpgsAchievement = (GPGSAchievement) chapter.quests[c];
								gpgsAchievement.questType = QuestType.GooglePlayAchievement;
								_gpgsAchievements.Add( gpgsAchievement );
							}
						}
						// Only main chapters advance the chapter index and restart numbering. Two
						// main chapters of two quests each give chapter:number pairs 0:1, 0:2, 1:1
						// and 1:2, and a tutorial chapter between them changes nothing.
						if ( chapter.questType == QuestType.MainQuest )
						{
							questNumber = 1;
							chapterIndex++;
						}
					}
				}
			}
			// Also reached when files load but hold no main or level-cap quests.
			if ( _mainQuests.Count == 0 )
			{
				CreateMainQuests();
			}
		}

		public static void LoadGooglePLayAchievements()
		{
			// Only an empty profile list is replaced. The profile then holds the same list object
			// as gpgsAchievements, so changes made through either are seen by both.
			if ( Hero.playerProfile.gpgsAchievements.Count == 0 )
			{
				Hero.playerProfile.gpgsAchievements = _gpgsAchievements;
			}
		}

		private static void LoadMainQuestDataFile( string path, ICollection<List<Chapter>> chaptersList )
		{
            // A path with no matching text asset is skipped without error.
            TextAsset questTextFile = Resources.Load<TextAsset>(path);
			if (questTextFile != null)
			{
				MemoryStream stream = new MemoryStream(questTextFile.bytes);
                BinaryFormatter bformatter = new BinaryFormatter();
                // The file must hold a serialized List<Chapter>; the cast fails on anything else.
                List<Chapter> chapters = (List<Chapter>)bformatter.Deserialize(stream);
				// Chapters go both into the caller's per-file list, which drives the numbering,
				// and into the global chapters list, which serves later lookups.
				chaptersList.Add( chapters );
				QuestData.chapters.AddRange( chapters );

				stream.Close();
			}
		}

		/// <summary>
		/// Builds two main quests of five objectives each. Each quest ends with an objective that
		/// delivers the relic piece its previous objective rewards. This method replaces
		/// _mainQuests outright and sets no chapter, questNumber or questType here; it also adds no
		/// chapters and nothing to the objective total.
		/// </summary>
		private static void CreateMainQuests()
		{
            List<MainQuest> mainQuestList = new List<MainQuest>();

            #region MainQuest
            List<QuestObjectiveAbs> questObjectivesList = new List<QuestObjectiveAbs>();

            #region ChestObjective
            ChestObjective chestObjective = new ChestObjective();
            // The target is a corrupted chest in one forest region that must be opened, with
            // eventFireCount 1.
            chestObjective.questEventArgs = new List<QuestEventArgs>()
	            {
		            new ChestQuestEventArgs(
			            new Chest()
				            {
					            corruptionState = InGameEntity.CORRUPTED,
					            quality = ChestQuality.Any,
					            location = new Location( Zone.ZoneId.Forest1, Zone.RegionId.Forest1Overlook )
				            },
			            ChestQuestEventArgs.ChestQuestEventAction.Open ) {eventFireCount = 1}
	            };
            // In both quests the early objectives pay a first relic key and 2 experience, the
            // relic-dropping kill pays a relic piece and 2 experience, and delivery pays 50 hard
            // currency.
            chestObjective.rewards = new List<Reward>()
			{
				new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};
            questObjectivesList.Add(chestObjective);
            #endregion

            #region EnemyObjective
            EnemyObjective enemyObjective = new EnemyObjective();
            enemyObjective.questEventArgs = new List<QuestEventArgs>
			{
				new EnemyQuestEventArgs(
					new Enemy
					{
						corruptionState = InGameEntity.CORRUPTED,
						tribe = EnemyData.Tribe.Fury,
						uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet,
						difficulty = EnemyData.Difficulty.Any,
						type = EnemyData.EnemyType.ShardKeeper,
						location =
							new DungeonLocation(Zone.ZoneId.Mountain1, Zone.RegionId.Mountain1Stonegate,
								DungeonData.DungeonSize.Small, DungeonData.UniqueDungeonIdentifier.None)
					}, EnemyQuestEventArgs.EnemyQuestEventAction.Kill) {eventFireCount = 1}
			};
            enemyObjective.rewards = new List<Reward>()
			{
				new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};
            questObjectivesList.Add(enemyObjective);
            #endregion

            #region EnemyObjective
            // The same variable is reused for each new objective; the previous one is already in
            // the list.
            enemyObjective = new EnemyObjective();
            enemyObjective.questEventArgs = new List<QuestEventArgs>()
	            {
		            new EnemyQuestEventArgs(
			            new Enemy()
				            {
					            corruptionState = InGameEntity.CORRUPTED,
					            tribe = EnemyData.Tribe.Skulk,
					            uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet,
					            difficulty = EnemyData.Difficulty.Any,
					            type = EnemyData.EnemyType.Any,
					            location = new Location( Zone.ZoneId.Swamp1, Zone.RegionId.Swamp1Bloodmire )
				            },
			            EnemyQuestEventArgs.EnemyQuestEventAction.Kill) {eventFireCount = 6}
	            };
            enemyObjective.rewards = new List<Reward>()
			{
				new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};
            questObjectivesList.Add(enemyObjective);
            #endregion

            #region EnemyObjective
            enemyObjective = new EnemyObjective();
            enemyObjective.questEventArgs = new List<QuestEventArgs>
			{
				new EnemyQuestEventArgs(
					new Enemy
					{
						corruptionState = InGameEntity.CORRUPTED,
						tribe = EnemyData.Tribe.Fury,
						uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet,
						difficulty = EnemyData.Difficulty.Any,
						type = EnemyData.EnemyType.ShardKeeper,
						location =
							new DungeonLocation(Zone.ZoneId.Swamp1, Zone.RegionId.Swamp1LostShrine,
								DungeonData.DungeonSize.Small, DungeonData.UniqueDungeonIdentifier.None)
					}, EnemyQuestEventArgs.EnemyQuestEventAction.Kill) { eventFireCount = 1 }
			};
            // The torso piece rewarded here is the same name and piece that the next objective
            // asks to deliver.
            enemyObjective.rewards = new List<Reward>()
			{
				new RelicReward("Arden", Relic.Piece.Torso),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};
            questObjectivesList.Add(enemyObjective);
            #endregion

            #region RelicObjective
            RelicObjective relicObjective = new RelicObjective();
            relicObjective.questEventArgs = new List<QuestEventArgs>()
			{
				new RelicQuestEventArgs(
					new Relic("Arden", Relic.Piece.Torso),
					RelicQuestEventArgs.RelicQuestEventAction.Deliver) { eventFireCount = 1 }
			};
            relicObjective.rewards = new List<Reward>()
			{
				new MaterialReward(MaterialReward.MaterialType.HardCurrency, 50)
			};
            questObjectivesList.Add(relicObjective);
            #endregion

            mainQuestList.Add(new MainQuest(questObjectivesList, "MainQuest1_Title", "MainQuest1_Flavor"));
            #endregion

            #region MainQuest
            // A fresh list is started for the second quest, because the Quest constructor keeps
            // the list it is given; reusing the first list would make both quests share one.
            questObjectivesList = new List<QuestObjectiveAbs>();

            #region DestructibelObjective
            DestructibleObjective destructibleObjective = new DestructibleObjective();
            // Opens the second quest with fifteen corrupted urns broken in one mountain region
            // (eventFireCount 15).
            destructibleObjective.questEventArgs = new List<QuestEventArgs>()
			{
				new DestructibleQuestEventArgs(
					new Destructible
					{
						corruptionState = InGameEntity.CORRUPTED,
						location = new Location(Zone.ZoneId.Mountain1, Zone.RegionId.Mountain1GreyTarn),
						type = Destructible.DestructibleType.Urn,
					}, DestructibleQuestEventArgs.DestructibleQuestEventAction.Break) { eventFireCount = 15 }
			};
            destructibleObjective.rewards = new List<Reward>()
			{
				new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2),
			};
            questObjectivesList.Add(destructibleObjective);
            #endregion

            #region EnemyObjective
            enemyObjective = new EnemyObjective();
            enemyObjective.questEventArgs = new List<QuestEventArgs>()
			{
				new EnemyQuestEventArgs(
					new Enemy()
					{
						corruptionState = InGameEntity.CORRUPTED,
						tribe = EnemyData.Tribe.Fury,
						uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet,
						difficulty = EnemyData.Difficulty.Any,
						type = EnemyData.EnemyType.Any,
						location = new Location(Zone.ZoneId.Mountain1, Zone.RegionId.Mountain1Stonegate)
					}, EnemyQuestEventArgs.EnemyQuestEventAction.Kill) { eventFireCount = 5 }
			};
            enemyObjective.rewards = new List<Reward>()
			{
				new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};

            questObjectivesList.Add(enemyObjective);
            #endregion

            #region EnemyObjective
            enemyObjective = new EnemyObjective();
            enemyObjective.questEventArgs = new List<QuestEventArgs>()
			{
				new EnemyQuestEventArgs(
					new Enemy()
					{
						corruptionState = InGameEntity.CORRUPTED,
						tribe = EnemyData.Tribe.Skulk,
						uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet,
						difficulty = EnemyData.Difficulty.Any,
						type = EnemyData.EnemyType.ShardKeeper,
						location =
							new DungeonLocation(Zone.ZoneId.Mountain1, Zone.RegionId.Mountain1GreyTarn,
								DungeonData.DungeonSize.Medium, DungeonData.UniqueDungeonIdentifier.None)
					},
					EnemyQuestEventArgs.EnemyQuestEventAction.Kill)
                {
                    eventFireCount = 1
                }
			};
            enemyObjective.rewards = new List<Reward>()
			{
				new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};
            questObjectivesList.Add(enemyObjective);
            #endregion

            #region BossObjective
            enemyObjective = new EnemyObjective();
            enemyObjective.questEventArgs = new List<QuestEventArgs>()
			{
				new EnemyQuestEventArgs(
					new Enemy()
					{
						corruptionState = InGameEntity.CORRUPTED,
						tribe = EnemyData.Tribe.Reaver,
						uniqueID = EnemyData.UniqueEnemyIdentifier.NotSet,
						difficulty = EnemyData.Difficulty.Any,
						type = EnemyData.EnemyType.ShardKeeper,
						location =
							new DungeonLocation(Zone.ZoneId.Mountain1, Zone.RegionId.Mountain1TheGorge,
								DungeonData.DungeonSize.Small, DungeonData.UniqueDungeonIdentifier.None)
					},
					EnemyQuestEventArgs.EnemyQuestEventAction.Kill) { eventFireCount = 1 }
			};
            enemyObjective.rewards = new List<Reward>()
			{
				new RelicReward("Arden", Relic.Piece.LeftLeg),
				new MaterialReward(MaterialReward.MaterialType.Experience, 2)
			};
            questObjectivesList.Add(enemyObjective);
            #endregion

            #region RelicObjective
            relicObjective = new RelicObjective();
            relicObjective.questEventArgs = new List<QuestEventArgs>()
			{
				new RelicQuestEventArgs(
					new Relic("Arden", Relic.Piece.LeftLeg),
					RelicQuestEventArgs.RelicQuestEventAction.Deliver) { eventFireCount = 1 }
			};
            relicObjective.rewards = new List<Reward>()
			{
				new MaterialReward(MaterialReward.MaterialType.HardCurrency, 50)
			};
            questObjectivesList.Add(relicObjective);
            #endregion

            mainQuestList.Add(new MainQuest(questObjectivesList, "MainQuest2_Title", "MainQuest2_Flavor"));
            #endregion
            // Assigning a new list replaces, rather than extends, whatever _mainQuests held.
            _mainQuests = mainQuestList; 
		}

		public static MainQuest GetMainQuest(int questIndex)
		{
			// Returns null for an index at or past the end of the list.
			return questIndex < _mainQuests.Count ? _mainQuests[questIndex] : null;
		}

		public static MainQuest FindMainQuest( string id )
		{
			// Linear search by questId that returns the first match, or null when none matches.
			foreach ( MainQuest mainQuest in _mainQuests )
			{
				if ( mainQuest.questId == id )
				{
					return mainQuest;
				}
			}
			return null;
		}

		public static Chapter FindMainQuestChapter( MainQuest mainQuest )
		{
			foreach ( Chapter chapter in chapters )
			{
				// Only main chapters are searched, and a match means some quest in the chapter has
				// the same questId. When the built-in quests are in use, no loaded chapter holds
				// them, so this returns null.
				if ( chapter.questType == QuestType.MainQuest &&
					chapter.quests.Find(
						quest => quest.questId == mainQuest.questId ) != null )
				{
					return chapter;
				}
			}
			return null;
		}
	}
}
