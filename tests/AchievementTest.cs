/*
 * Each fact hands one static scenario to Isolated.Run by name, and the restart fact runs two of
 * them in turn against one save folder. The Android scenario expects six titanite to leave the
 * achievement locked and twelve to unlock it. The restart pair splits those twelve across two
 * boots, so the second boot can only unlock it if the first six were carried over. On a desktop
 * boot no achievement is listed, no user is signed in, and twelve titanite unlock nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class AchievementTest
{
	const string TitaniteGatherer = "achievement_titanite_gatherer";

	[Fact]
	public void OnAndroidTheBootSignsInAndCollectingEnoughTitaniteUnlocksItsAchievement()
	{
		Isolated.Run(typeof(AchievementTest), nameof(Android));
	}

	[Fact]
	public void OnADesktopNoAchievementIsTrackedOrReported()
	{
		Isolated.Run(typeof(AchievementTest), nameof(Desktop));
	}

	[Fact]
	public void TitaniteCollectedBeforeARestartStillCountsTowardsItsAchievement()
	{
		// A fresh temp folder per run; the path goes through AppContext so that BootAndroid reads
		// the same value in both runs.
		AppContext.SetData("AchievementTest.save", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		Isolated.Run(typeof(AchievementTest), nameof(CollectBeforeRestart));
		Isolated.Run(typeof(AchievementTest), nameof(CollectAfterRestart));
	}

	// Both starts use the same save folder.
	static void BootAndroid()
	{
		Application.platform = RuntimePlatform.Android;
		// The data path is set before the StartUp object exists, so the boot that follows sees the
		// test folder.
		EngineHost.PersistentDataPath = (string) AppContext.GetData("AchievementTest.save");
		new GameObject("StartUp").AddComponent<StartUp>();
		EngineHost.Run(30);
	}

	static void CollectBeforeRestart()
	{
		BootAndroid();
		Hero.inventory.titanite += 6;
		// The second run expects these 6 back, so the change is pushed to the profile before this
		// run ends.
		Hero.UpdateProfile();
	}

	static void CollectAfterRestart()
	{
		BootAndroid();
		// Six carried over plus six more makes 12, the total that unlocks in the Android scenario.
		Assert.Equal(6, Hero.inventory.titanite);
		Hero.inventory.titanite += 6;
		Assert.True(PlayGamesPlatform.Instance.GetAchievement(TitaniteGatherer).IsUnlocked);
	}

	static void Android()
	{
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		// Errors logged under these two names from here on are gathered and must still be none at
		// the end.
		List<string> errors = Screens.ErrorsFrom("GPGSAchievement", "GooglePlayGames");
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		Assert.True(Social.localUser.authenticated);
		Assert.Contains(Hero.playerProfile.gpgsAchievements, achievement => achievement.gpgsAchievementId == TitaniteGatherer);

		Hero.inventory.titanite += 6;
		Assert.False(PlayGamesPlatform.Instance.GetAchievement(TitaniteGatherer).IsUnlocked);
		Hero.inventory.titanite += 6;
		Assert.True(PlayGamesPlatform.Instance.GetAchievement(TitaniteGatherer).IsUnlocked);
		Assert.Empty(errors);
	}

	static void Desktop()
	{
		// No platform is set here, unlike the Android runs.
		Game.Boot();
		Assert.Empty(Hero.playerProfile.gpgsAchievements);
		Hero.inventory.titanite += 12;
		Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
		Assert.False(PlayGamesPlatform.Instance.GetAchievement(TitaniteGatherer).IsUnlocked);
	}
}
