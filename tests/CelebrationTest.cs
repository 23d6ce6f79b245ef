/*
 * Four scenarios, each run by name through Isolated.Run. A fight lost to a blocker raises the heal
 * popup, whose count is the life still missing, and watching its video refills life and closes it;
 * with the tutorial not over, the same defeat raises no popup. A victory celebration shows its
 * victory module before its loot module, and the debug "LootBigButton" celebration lists items up
 * to the potion bottle. Each scenario that gathers exceptions expects none at the end.
 */
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class CelebrationTest
{
	[Fact]
	public void ALostFightShowsTheDefeatAndAWatchedVideoHealsTheHero()
	{
		Isolated.Run(typeof(CelebrationTest), nameof(DefeatThenHealByVideo));
	}

	[Fact]
	public void NoHealOfferAfterADefeatDuringTheTutorial()
	{
		Isolated.Run(typeof(CelebrationTest), nameof(DefeatInTheTutorial));
	}

	[Fact]
	public void AVictoryCelebrationShowsTheVictoryThenTheLoot()
	{
		Isolated.Run(typeof(CelebrationTest), nameof(Victory));
	}

	[Fact]
	public void TheDebugLootBigCelebratesEveryItemUpToThePotionBottle()
	{
		Isolated.Run(typeof(CelebrationTest), nameof(LootBigWithPotion));
	}

	static void DefeatThenHealByVideo()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		Duel.LoseToBlocker();

		HealAfterDeathPopup heal = null;
		// The loop assigns heal as a side effect, so it is non-null once RunUntil returns true
		// within its limit of 120.
		Assert.True(EngineHost.RunUntil(() => (heal = Object.FindObjectOfType<HealAfterDeathPopup>()) != null, 120));
		Assert.True(Hero.currentLife < Hero.maxLife);
		UILabel toHeal = heal.transform.Find("Content/Life/Count").GetComponent<UILabel>();
		// The label shows the missing life rounded, e.g. maxLife 100 and currentLife 37.6 leave
		// 62.4, shown as "62".
		Assert.Equal((Hero.maxLife - Hero.currentLife).RoundToInt().ToString(), toHeal.text);

		UICamera.SimulateClick(heal.transform.Find("Content/WatchVideoButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => Hero.currentLife == Hero.maxLife, 300));
		// Extra frames give the popup time to close after the life is full.
		EngineHost.Run(30);
		Assert.Null(Object.FindObjectOfType<HealAfterDeathPopup>());
		Assert.Empty(exceptions);
	}

	static void DefeatInTheTutorial()
	{
		Duel.EnterWorld();
		// Cleared after entering the world, so the tutorial counts as running for this defeat.
		Hero.playerProfile.isTutorialOver = false;
		Duel.LoseToBlocker();
		EngineHost.Run(120);
		Assert.Null(Object.FindObjectOfType<HealAfterDeathPopup>());
	}

	static void Victory()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		bool closed = false;
		List<string> shown = new List<string>();
		List<Loot> loot = new List<Loot> { new Loot(MaterialReward.Titanite(5), Loot.Importance.Major) };
		// The third argument is the close callback; it flips closed, which ends the polling below.
		UIController.instance.StartVictoryCelebration(null, null, () => closed = true, loot);

		// Each pass records every module type once, in the order first seen, and taps its
		// InputTrap to move the celebration on until it closes.
		Assert.True(EngineHost.RunUntil(() =>
		{
			foreach (CelebrationItemModule module in Object.FindObjectsOfType<CelebrationItemModule>())
			{
				if (!shown.Contains(module.GetType().Name))
				{
					shown.Add(module.GetType().Name);
				}
				UICamera.SimulateClick(module.transform.Find("InputTrap").gameObject);
			}
			return closed;
		}, 1200));
		Assert.Equal(new List<string> { "CelebrationVictoryItemModule", "CelebrationLootItemModule" }, shown);
		Assert.Null(Object.FindObjectOfType<CelebrationPopup>());
		Assert.Empty(exceptions);
	}

	static void LootBigWithPotion()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		var front = (FrontScreen_Debug)DebugScreensTest.Open("Debug front screen");
		DebugScreensTest.Tap(front, "LootBigButton");

		HashSet<string> titles = new HashSet<string>();
		// The condition gathers the loot titles on screen each pass and reports done once no
		// CelebrationPopup remains.
		Assert.True(Story.TapThroughLoot(() =>
		{
			foreach (CelebrationLootItemModule module in Object.FindObjectsOfType<CelebrationLootItemModule>())
			{
				titles.Add(module.transform.Find("Title").GetComponent<UILabel>().text);
			}
			return Object.FindObjectOfType<CelebrationPopup>() == null;
		}, 3000));
		Assert.Contains("Potion bottle", titles);
		Assert.Empty(exceptions);
	}
}
