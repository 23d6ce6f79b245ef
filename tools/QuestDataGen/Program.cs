// Writes the quest and mission data that QuestData.LoadQuestData and MissionData.Load read:
// BinaryFormatter streams of List<Chapter> and List<Mission>, built from the game's own types.
// Usage (after building Game.sln): dotnet run --project tools/QuestDataGen -- src/Resources/QuestData
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Seltalio.data;

static class Program
{
	static Location At(Zone.ZoneId zone, Zone.RegionId region) { return new Location(zone, region); }

	static Enemy Nemesis(Zone.RegionId region)
	{
		return new Enemy { uniqueID = EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial, type = EnemyData.EnemyType.Any,
			difficulty = EnemyData.Difficulty.Any, tribe = EnemyData.Tribe.Any, location = At(Zone.ZoneId.OuterSanctum, region) };
	}

	static T Objective<T>(T objective, ObjectivePresentation presentation, QuestEventArgs args, params Reward[] rewards) where T : QuestObjectiveAbs
	{
		objective.questEventArgs = new List<QuestEventArgs> { args };
		objective.rewards = new List<Reward>(rewards);
		presentation.questObjective = objective;
		objective.objectivePresentation = presentation;
		return objective;
	}

	static EnemyObjective NemesisStep(CombatManager.DirectionEnum direction, EnemyQuestEventArgs.EnemyQuestEventAction action)
	{
		return Objective(new EnemyObjective(), new EnemyObjectiveMainQuestPresentation(),
			new EnemyQuestEventArgs(Nemesis(Zone.RegionId.OuterSanctumTheFall), direction, action));
	}

	static LocationObjective Travel(Zone.ZoneId zone, Zone.RegionId region)
	{
		return Objective(new LocationObjective(), new LocationObjectiveMainQuestPresentation(),
			new LocationQuestEventArgs(At(zone, region), LocationQuestEventArgs.LocationQuestEventAction.Travel));
	}

	static ChestObjective KeyChest(Zone.RegionId region, RelicKeyReward.RelicKeyOrder order)
	{
		return Objective(new ChestObjective(), new ChestObjectiveMainQuestPresentation(),
			new ChestQuestEventArgs(new Chest { corruptionState = 1, quality = ChestQuality.Any, location = At(Zone.ZoneId.InnerSanctum, region) },
				ChestQuestEventArgs.ChestQuestEventAction.Open), new RelicKeyReward(order));
	}

	static Tutorial Tutorial(TutorialManager.TutorialId id, string name, params QuestObjectiveAbs[] objectives)
	{
		Tutorial tutorial = new Tutorial { tutorialId = id, tutorialName = name, questId = "tutorial-" + id };
		tutorial.questObjectives.AddRange(objectives);
		return tutorial;
	}

	static List<Chapter> Tutorials()
	{
		Tutorial combat = Tutorial(TutorialManager.TutorialId.Combat, "Combat_tutorial",
			NemesisStep(CombatManager.DirectionEnum.Left, EnemyQuestEventArgs.EnemyQuestEventAction.Parry),
			NemesisStep(CombatManager.DirectionEnum.Right, EnemyQuestEventArgs.EnemyQuestEventAction.Parry),
			NemesisStep(CombatManager.DirectionEnum.Any, EnemyQuestEventArgs.EnemyQuestEventAction.Attack),
			NemesisStep(CombatManager.DirectionEnum.Any, EnemyQuestEventArgs.EnemyQuestEventAction.AttackParry));
		combat.isStartingQuest = true;

		Enemy demon = new Enemy { isDaily = true, type = EnemyData.EnemyType.Any, difficulty = EnemyData.Difficulty.Any,
			tribe = EnemyData.Tribe.Any, location = At(Zone.ZoneId.OuterSanctum, Zone.RegionId.Anywhere) };

		return new List<Chapter>
		{
			new Chapter
			{
				questType = QuestType.Tutorial, chapterName = "Tutorial",
				quests = new List<Quest>
				{
					combat,
					Tutorial(TutorialManager.TutorialId.Running, "Running",
						NemesisStep(CombatManager.DirectionEnum.Any, EnemyQuestEventArgs.EnemyQuestEventAction.GoNearProximity)),
					Tutorial(TutorialManager.TutorialId.DailyDemon, "DailyDemon",
						Objective(new EnemyObjective(), new EnemyObjectiveMainQuestPresentation(),
							new EnemyQuestEventArgs(demon, EnemyQuestEventArgs.EnemyQuestEventAction.Kill),
							new MaterialReward(MaterialReward.MaterialType.HardCurrency, 10)),
						NemesisStep(CombatManager.DirectionEnum.Any, EnemyQuestEventArgs.EnemyQuestEventAction.GoNearProximity)),
					Tutorial(TutorialManager.TutorialId.RunToTheTower, "RunToTheTower",
						Travel(Zone.ZoneId.OuterSanctum, Zone.RegionId.OuterSanctumTowerYard)),
					Tutorial(TutorialManager.TutorialId.EnterInnerSanctumPortal, "EnterInnerSanctumPortal",
						Travel(Zone.ZoneId.InnerSanctum, Zone.RegionId.Anywhere)),
					Tutorial(TutorialManager.TutorialId.EnterThroneRoom, "EnterThroneRoom",
						Travel(Zone.ZoneId.InnerSanctum, Zone.RegionId.InnerSanctumRoom1)),
					Tutorial(TutorialManager.TutorialId.Destructible, "Destructible",
						Objective(new DestructibleObjective(), new DestructibleObjectiveMainQuestPresentation(),
							new DestructibleQuestEventArgs(new Destructible { corruptionState = 1, type = Destructible.DestructibleType.Urn,
								location = At(Zone.ZoneId.OuterSanctum, Zone.RegionId.OuterSanctumOutskirts) },
								DestructibleQuestEventArgs.DestructibleQuestEventAction.Break) { eventFireCount = 3 })),
					Tutorial(TutorialManager.TutorialId.FindTheKeys, "FindTheKeys",
						KeyChest(Zone.RegionId.InnerSanctumRoom1, RelicKeyReward.RelicKeyOrder.First),
						KeyChest(Zone.RegionId.InnerSanctumRoom2, RelicKeyReward.RelicKeyOrder.Second),
						KeyChest(Zone.RegionId.InnerSanctumRoom3, RelicKeyReward.RelicKeyOrder.Third)),
					Tutorial(TutorialManager.TutorialId.NpcRelicTalk, "NpcRelicTalk",
						Objective(new NPCObjective(), new NpcObjectiveMainQuestPresentation(),
							new NPCQuestEventArgs(At(Zone.ZoneId.Anywhere, Zone.RegionId.Anywhere), NPCQuestEventArgs.NPCQuestEventAction.Talk),
							new RelicReward("Arden", Relic.Piece.Torso))),
					Tutorial(TutorialManager.TutorialId.PlaceRelicPiece, "PlaceRelicPiece",
						Objective(new RelicObjective(), new RelicObjectiveMainQuestPresentation(),
							new RelicQuestEventArgs(new Relic("Arden", Relic.Piece.Torso), RelicQuestEventArgs.RelicQuestEventAction.Deliver),
							new MaterialReward(MaterialReward.MaterialType.HardCurrency, 50))),
				}
			}
		};
	}

	static MainQuest MainQuest(string id, string title, string flavor, params QuestObjectiveAbs[] objectives)
	{
		return new MainQuest(new List<QuestObjectiveAbs>(objectives), title, flavor) { questId = id };
	}

	static List<Chapter> MainQuests()
	{
		Enemy skulk = new Enemy { corruptionState = 1, tribe = EnemyData.Tribe.Skulk, type = EnemyData.EnemyType.Any,
			difficulty = EnemyData.Difficulty.Any, location = At(Zone.ZoneId.Forest1, Zone.RegionId.Forest1Overlook) };
		return new List<Chapter>
		{
			new SkeletonChpater
			{
				questType = QuestType.MainQuest, chapterName = "Act1_Title", skeletonId = "Arden",
				quests = new List<Quest>
				{
					MainQuest("mainquest-1-1", "Title1_2_1", "Flavor1_2_1",
						Objective(new EnemyObjective(), new EnemyObjectiveMainQuestPresentation(),
							new EnemyQuestEventArgs(skulk, EnemyQuestEventArgs.EnemyQuestEventAction.Kill) { eventFireCount = 3 },
							new MaterialReward(MaterialReward.MaterialType.Experience, 2)),
						Objective(new NPCObjective(), new NpcObjectiveMainQuestPresentation(),
							new NPCQuestEventArgs(At(Zone.ZoneId.Anywhere, Zone.RegionId.Anywhere), NPCQuestEventArgs.NPCQuestEventAction.Talk),
							new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First), new MaterialReward(MaterialReward.MaterialType.HardCurrency, 20))),
					MainQuest("mainquest-1-2", "Title1_2_2", "Flavor1_2_2",
						Objective(new DestructibleObjective(), new DestructibleObjectiveMainQuestPresentation(),
							new DestructibleQuestEventArgs(new Destructible { corruptionState = 1, type = Destructible.DestructibleType.Urn,
								location = At(Zone.ZoneId.Forest1, Zone.RegionId.Forest1Redgrove) },
								DestructibleQuestEventArgs.DestructibleQuestEventAction.Break) { eventFireCount = 5 },
							new MaterialReward(MaterialReward.MaterialType.Experience, 2))),
				}
			}
		};
	}

	static Mission Mission(string id, QuestObjectiveAbs objective)
	{
		return new Mission(objective) { questId = id };
	}

	static MaterialObjective Collect(MaterialReward.MaterialType type, int amount, MaterialReward reward)
	{
		return Objective(new MaterialObjective(), new MaterialObjectiveMissionPresentation(),
			new MaterialQuestEventArgs(type, amount, MaterialQuestEventArgs.MaterialQuestEventAction.Collect), reward);
	}

	static EnemyObjective Slay(int count, MaterialReward reward)
	{
		Enemy anyEnemy = new Enemy { tribe = EnemyData.Tribe.Any, type = EnemyData.EnemyType.Any, difficulty = EnemyData.Difficulty.Any,
			location = new Location(Zone.ZoneId.Anywhere, Zone.RegionId.Anywhere) { allowMissionProgressAnywhere = true } };
		return Objective(new EnemyObjective(), new EnemyObjectiveMissionPresentation(),
			new EnemyQuestEventArgs(anyEnemy, EnemyQuestEventArgs.EnemyQuestEventAction.Kill) { eventFireCount = count }, reward);
	}

	static void Write(string path, object graph)
	{
		using (FileStream file = File.Create(path))
		{
			new BinaryFormatter().Serialize(file, graph);
		}
		Console.WriteLine(path + ": " + new FileInfo(path).Length + " bytes");
	}

	static void Main(string[] args)
	{
		string folder = args[0];
		Write(Path.Combine(folder, "Tutorials.bytes"), Tutorials());
		Write(Path.Combine(folder, "MainQuests.bytes"), MainQuests());
		Write(Path.Combine(folder, "MissionData_Easy.bytes"), new List<Mission>
		{
			Mission("8a5b9c11-0ff0-412c-8f37-acfa2c1e7d51", Collect(MaterialReward.MaterialType.BlackIron, 10, new MaterialReward(MaterialReward.MaterialType.HardCurrency, 5))),
			Mission("easy-slay-3", Slay(3, new MaterialReward(MaterialReward.MaterialType.BlackIron, 20))),
		});
		Write(Path.Combine(folder, "MissionData_Hard.bytes"), new List<Mission>
		{
			Mission("4081924a-e963-45dc-b9bd-ed59c2628fc1", Slay(8, new MaterialReward(MaterialReward.MaterialType.HardCurrency, 15))),
		});
		Write(Path.Combine(folder, "MissionData_Epic.bytes"), new List<Mission>
		{
			Mission("6a7e2494-4169-44ba-b99e-d1c731055cb8", Collect(MaterialReward.MaterialType.Titanite, 25, new MaterialReward(MaterialReward.MaterialType.HardCurrency, 40))),
		});
	}
}
