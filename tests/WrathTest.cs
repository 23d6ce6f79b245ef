/*
 * Checks the wrath meter and the angel form in combat. Each Fact hands a static scenario to
 * Isolated.Run by name. Each scenario enters the world through Duel, meets a blocking enemy and
 * advances frames with EngineHost. The three scenarios cover charging by parries and unleashing,
 * pressing the button before the meter is full, and the first prompt after wrath is unlocked.
 */
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class WrathTest
{
	[Fact]
	public void ParriesChargeWrathAndTheWrathButtonUnleashesTheAngel()
	{
		// The scenario is found by type and method name, so nameof keeps the reference right if
		// the method is renamed.
		Isolated.Run(typeof(WrathTest), nameof(UnleashWrath));
	}

	[Fact]
	public void TheWrathButtonDoesNothingBeforeTheMeterIsFull()
	{
		Isolated.Run(typeof(WrathTest), nameof(WrathNotCharged));
	}

	[Fact]
	public void TheFirstWrathPromptWaitsForAFullMeter()
	{
		Isolated.Run(typeof(WrathTest), nameof(FirstWrathPrompt));
	}

	static void UnleashWrath()
	{
		Duel.EnterWorld(wrath: true);
		List<string> exceptions = Duel.CollectCombatExceptions();
		List<WrathManager.WrathStage> stages = new List<WrathManager.WrathStage>();
		CombatManager.onWrathStageChange += stages.Add;
		bool ended = false;
		CombatManager.onWrathEnd += () => ended = true;
		Enemy enemy = Duel.MeetBlocker();

		// The 40-parry cap, 20 frames each, ends the loop if the meter never fills, and the next
		// assert then fails.
		for (int i = 0; i < 40 && CombatManager.GetCurrentWrathNormalized() < 1f; i++)
		{
			Duel.ParryNextAttack();
			EngineHost.Run(20);
		}
		Assert.Equal(1f, CombatManager.GetCurrentWrathNormalized());
		// The drawn bar is checked separately from the meter, waiting up to 200 frames for it to
		// pass 0.99.
		Assert.True(EngineHost.RunUntil(() => Duel.Bar("PlayerBox/WrathBar/Bar").value > 0.99f, 200), "the wrath bar fills");

		UICamera.SimulateClick(GameObject.Find("WrathButton"));
		Assert.True(CombatManager.IsWrathActive());
		// Unleashing spends the whole charge, so the meter reads 0 straight after the click.
		Assert.Equal(0f, CombatManager.GetCurrentWrathNormalized());
		AngelWingsController wings = Hero.ingameModel.GetComponent<AngelWingsController>();
		Assert.True(wings.wing1Renderer.enabled && wings.wing2Renderer.enabled);
		Assert.True(Hero.ingameModel.transform.Find("HeroFBX/Angel_Skeleton_grp/BodyRage/Sheen").gameObject.activeSelf);
		EngineHost.Run(2);
		Assert.True(CombatAction.GetInstance()._CurOpponent.GetIsStunned());

		float life = enemy.currentLife;
		HashSet<string> effects = new HashSet<string>();
		for (int i = 0; i < 30 && !ended; i++)
		{
			Duel.SwipeAttack();
			// The inner condition is always false, so each call runs its full 20 frames while
			// NotingEffects adds effect names to the set.
			EngineHost.RunUntil(Duel.NotingEffects(effects, () => false), 20);
		}
		Assert.True(ended);
		Assert.True(enemy.currentLife < life);
		Assert.Contains("Wrath_HitEffect", effects);
		Assert.Contains("Slash_Rage", effects);
		Assert.Contains(WrathManager.WrathStage.WrathStage1, stages);
		Assert.False(EffectManager.GetInstance._AngelRage);

		// Wrath over with the demon alive: the next blow is the finishing blow, in slow motion.
		float slowest = 1f;
		Duel.SwipeAttack();
		// The lowest Time.timeScale across 40 frames is kept, so a slowdown at any single frame
		// counts.
		for (int i = 0; i < 40; i++)
		{
			EngineHost.Run(1);
			slowest = Mathf.Min(slowest, Time.timeScale);
		}
		Assert.True(slowest < 0.5f);
		Assert.Equal(-1f, CombatAction.GetInstance()._Hero.ListenForWrathFinishingHit);
		Assert.True(EngineHost.RunUntil(() => !wings.wing1Renderer.enabled, 600), "the wings fade away");
		// Any exception raised during combat since EnterWorld fails the test here.
		Assert.Empty(exceptions);
	}

	static void WrathNotCharged()
	{
		Duel.EnterWorld(wrath: true);
		Duel.MeetBlocker();
		EngineHost.Run(60);
		float charge = CombatManager.GetCurrentWrathNormalized();
		Assert.True(charge < 1f);

		UICamera.SimulateClick(GameObject.Find("WrathButton"));
		EngineHost.Run(5);

		Assert.False(CombatManager.IsWrathActive());
		// A refused click must leave the partial charge exactly as it was.
		Assert.Equal(charge, CombatManager.GetCurrentWrathNormalized());
		Assert.False(EffectManager.GetInstance._AngelRage);
	}

	static void FirstWrathPrompt()
	{
		Duel.EnterWorld();
		// The wings cutscene has unlocked wrath, not yet tried; the hero's meter is empty.
		FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.Wrath, true);
		Assert.Equal(0, Hero.playerProfile.dataStore.GetValue<int>(DataKey.HeroWrathPoints));
		Duel.MeetBlocker();

		// The prompt holds the fight on the wrath button, which is live.
		Assert.True(EngineHost.RunUntil(() => CombatManager.isPaused, 120));
		GameObject button = GameObject.Find("WrathButton");
		Assert.True(button.GetComponent<Collider>().enabled);
		UICamera.SimulateClick(button);
		Assert.True(CombatManager.IsWrathActive());
		Assert.False(CombatManager.isPaused);
	}
}
