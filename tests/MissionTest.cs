using System.Collections.Generic;
using Seltalio.Controllers;
using Seltalio.data;
using Xunit;

public class MissionTest
{
	const string Missions = "3a99a9c2-7048-4e56-b4cf-7558417b01db";
	const string EasyMissions = "7994f18d-34a1-414c-bc46-a42b40cdbc62";
	const string HardMissions = "fe84f28a-371e-483e-adac-54a51b8b690c";
	const string BlackIron = "e62bd555-e04a-4c75-aa10-15d72acedb65";
	const string HardCurrency = "36cceeb7-b199-44d8-88a2-369d71ae8118";

	[Fact]
	public void ClaimingTheFirstEasyMissionGrantsItsRewardAndUnlocksTheHardTier()
	{
		Isolated.Run(typeof(MissionTest), nameof(DoEasyMission));
	}

	static void DoEasyMission()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		MissionManager missions = Hero.questManager.missionManager;
		Assert.Null(missions.easyMission);

		FeatureUnlockSystem.UnlockFeature(BlackIron);
		FeatureUnlockSystem.UnlockFeature(HardCurrency);
		FeatureUnlockSystem.UnlockFeature(EasyMissions);
		FeatureUnlockSystem.UnlockFeature(Missions);

		// A newly unlocked tier hands out its introductory mission; the locked tiers stay empty.
		Mission easy = missions.easyMission;
		Assert.Equal("8a5b9c11-0ff0-412c-8f37-acfa2c1e7d51", easy.questId);
		Assert.Equal(Mission.Difficulty.Easy, easy.missionDifficulty);
		Assert.Null(missions.hardMission);

		Hero.inventory.blackIron += 6;
		Assert.False(easy.isComplete);
		Hero.inventory.blackIron += 4;
		Assert.True(easy.isComplete);

		int gold = Hero.inventory.hardCurrency;
		bool claimed = false;
		missions.Claim(easy, () => claimed = true);
		Assert.True(Story.TapThroughLoot(() => claimed));

		Assert.Equal(gold + 5, Hero.inventory.hardCurrency);
		Assert.NotSame(easy, missions.easyMission);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked(HardMissions));
		Assert.Equal("4081924a-e963-45dc-b9bd-ed59c2628fc1", missions.hardMission.questId);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void TheMissionPoolsLoadFromTheirDataFiles()
	{
		Isolated.Run(typeof(MissionTest), nameof(Pools));
	}

	static void Pools()
	{
		Game.Boot();

		Assert.Equal(2, MissionData.easyMissions.Count);
		Assert.Single(MissionData.hardMissions);
		Assert.Single(MissionData.epicMissions);
		// Loading a template into a slot gives the slot its own copy.
		Hero.questManager.missionManager.LoadMission(MissionData.epicMissions[0], Mission.Difficulty.Epic);
		Assert.NotSame(MissionData.epicMissions[0], Hero.questManager.missionManager.epicMission);
		Assert.Equal(MissionData.epicMissions[0].questId, Hero.questManager.missionManager.epicMission.questId);
	}
}
