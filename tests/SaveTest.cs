/*
 * Tests that the player profile survives saving and loading. The first test saves hero progress
 * and battle statistics, clears a counter, loads, and compares. The second checks that pausing the
 * app autosaves only once the tutorial is over. The third corrupts the save file and expects the
 * load to back it up under a numbered name and reset the profile.
 */
using System.IO;
using Seltalio.data;
using Statistics = Seltalio.data.StatisticsDataPoints.Statistics;
using UnityEngine;
using Xunit;

public class SaveTest
{
	[Fact]
	public void TheProfileIsSavedAndLoadedBack()
	{
		Isolated.Run(typeof(SaveTest), nameof(SaveAndLoad));
	}

	[Fact]
	public void AutosaveWaitsForTheEndOfTheTutorial()
	{
		Isolated.Run(typeof(SaveTest), nameof(AutosaveAfterTutorial));
	}

	[Fact]
	public void ACorruptProfileIsBackedUpAndReset()
	{
		Isolated.Run(typeof(SaveTest), nameof(CorruptProfile));
	}

	static void SaveAndLoad()
	{
		Game.Boot();
		Hero.GainExperience(100);
		Hero.inventory.hardCurrency += 25;
		Hero.inventory.titanite += 7;
		Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.Running;
		int level = Hero.level;
		int xp = Hero.xp;
		Statistics.Battle.stat_countPlayerHits = 3;
		// The three hits are stored as a Battle event before saving, so the aggregate checked
		// after loading has an entry to read.
		StatisticsStorage.instance.StoreEvent("Battle", StatisticsStorage.instance.GetPropertiesForEvent("Battle"));

		Hero.UpdateProfile();
		// Zeroing the counter before loading means the later check for 3 can pass only if the
		// value came back from the save.
		Statistics.Battle.stat_countPlayerHits = 0;
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME, false, false);

		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "saved_game")));
		Assert.Equal(PlayerProfile.ProfileState.Valid, Hero.playerProfile.state);
		Assert.True(level > 1);
		Assert.Equal(level, Hero.level);
		Assert.Equal(xp, Hero.xp);
		Assert.Equal(25, Hero.inventory.hardCurrency);
		Assert.Equal(7, Hero.inventory.titanite);
		Assert.Equal(1, Hero.sword.level);
		Assert.Equal(TutorialManager.TutorialId.Running, Hero.playerProfile.currentTutorialId);
		Assert.Equal(GameController.world.currentZone.zoneId, Hero.playerProfile.dataStore.GetValue<Zone.ZoneId>(DataKey.HeroZone));
		Assert.Equal(3, Statistics.Battle.stat_countPlayerHits);
		Assert.Equal(3, StatisticsStorage.instance.aggregateData["Battle"][0]["stat_countPlayerHits"]);
	}

	static void AutosaveAfterTutorial()
	{
		Game.Boot();
		string path = Hero.playerProfile.GetSaveDataFullPath();
		Hero.inventory.titanite += 40;

		// Going to the background saves, but not while the tutorial runs.
		EngineHost.SendApplicationPause(true);
		EngineHost.Run(1);
		// This first pause comes while the tutorial is still running, so no save file may exist
		// yet.
		Assert.False(File.Exists(path));

		Hero.playerProfile.isTutorialOver = true;
		EngineHost.SendApplicationPause(true);
		EngineHost.Run(1);

		// A fresh profile read from disk shows what the pause actually wrote, apart from the live
		// profile; the 40 titanite shows that the inventory change was saved.
		PlayerProfile saved = new PlayerProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Assert.Equal(PlayerProfile.ProfileState.Valid, saved.state);
		Assert.Equal(40, saved.dataStore.GetValue<int>(DataKey.Titanite));
		Assert.True(saved.isTutorialOver);
	}

	static void CorruptProfile()
	{
		Game.Boot();
		string path = Hero.playerProfile.GetSaveDataFullPath();
		Hero.inventory.hardCurrency += 10;
		Hero.UpdateProfile();

		// Text that is not a profile makes the next load fail, which triggers the backup and
		// reset.
		File.WriteAllText(path, "not a profile");
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME, false, false);

		Assert.Equal(PlayerProfile.ProfileState.Valid, Hero.playerProfile.state);
		// After the reset, the 10 hard currency saved earlier is gone and the level is back to 1.
		Assert.Equal(0, Hero.inventory.hardCurrency);
		Assert.Equal(1, Hero.level);
		Assert.Equal("not a profile", File.ReadAllText(path + "-backup-1"));
		Assert.True(new PlayerProfile(PlayerProfile.LOCAL_SAVE_NAME).state == PlayerProfile.ProfileState.Valid);

		// The next broken save gets the next backup number.
		File.WriteAllText(path, "broken again");
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME, false, false);
		// The second corrupt file goes to suffix 2, and backup 1 is left as it was.
		Assert.Equal("broken again", File.ReadAllText(path + "-backup-2"));
		Assert.Equal("not a profile", File.ReadAllText(path + "-backup-1"));
	}
}
