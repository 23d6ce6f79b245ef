/*
 * Drives whole-engine combat scenarios: each xUnit fact hands a static scenario method to
 * Isolated.Run by type and name, and the scenario enters the world through Duel, fights a blocker
 * by swiping, and steps frames with EngineHost. Results are read from CombatManager events
 * subscribed before the fight starts, from the game state and top screen, and from the parry
 * tracking file that SavedBlockerFails saves and reads back. Most scenarios start an exception
 * collector first and assert it is empty at the end, so the collector must be set up before
 * anything fights.
 */
using System.Collections.Generic;
using System.IO;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class CombatTest
{
	[Fact]
	public void AttackSwipesWinTheFightAgainstABlocker()
	{
		// nameof ties the scenario to its method name, so renaming the method keeps the two in
		// step.
		Isolated.Run(typeof(CombatTest), nameof(WinByAttacking));
	}

	[Fact]
	public void ParryingEveryBlowKeepsTheHeroUnhurtAndRecordsTheParryStats()
	{
		Isolated.Run(typeof(CombatTest), nameof(ParryEveryBlow));
	}

	[Fact]
	public void AfterALostFightTheHeroRunsAgainAndTakesOnTheNextDemon()
	{
		Isolated.Run(typeof(CombatTest), nameof(LoseThenFightAgain));
	}

	[Fact]
	public void ADemonBesideTheRespawnPointFightsTheHealedHeroAgainOnTheCombatScreen()
	{
		Isolated.Run(typeof(CombatTest), nameof(LoseThenHealBesideTheDemon));
	}

	[Fact]
	public void ASwipeTheWrongWayInTheParryWindowLetsTheBlowThrough()
	{
		Isolated.Run(typeof(CombatTest), nameof(ParryTheWrongWay));
	}

	[Fact]
	public void AfterAParryAWrongWaySwipeAgainstTheNextBlowIsGradedOnItsOwn()
	{
		Isolated.Run(typeof(CombatTest), nameof(ParryThenTheWrongWay));
	}

	[Fact]
	public void TheFirstBlowOfTheNextFightCarriesNoVerdictFromTheLastFight()
	{
		Isolated.Run(typeof(CombatTest), nameof(VerdictLeftInAFinishedFight));
	}

	[Fact]
	public void ClosingAScreenInTheWorldAfterAFightPushesNoWrathPrompt()
	{
		Isolated.Run(typeof(CombatTest), nameof(CloseAScreenAfterAFight));
	}

	[Fact]
	public void ACombatStartWithNoEnemyLeavesTheHeroFreeToFightTheNextDemon()
	{
		Isolated.Run(typeof(CombatTest), nameof(StartWithNoEnemy));
	}

	static void WinByAttacking()
	{
		Duel.EnterWorld();
		// Started before the fight so anything thrown during combat lands in the list asserted
		// empty at the end.
		List<string> exceptions = Duel.CollectCombatExceptions();
		bool won = false;
		CombatManager.onWinCombat += () => won = true;
		List<string> damageTexts = new List<string>();
		// The damage texts are copied at each hit, so the later NotEmpty check sees what the HUD
		// showed during the fight.
		CombatManager.onHitEnemy += hit => damageTexts.AddRange(GameObject.Find("HUDText/EnemyDamage").GetComponentInChildren<HUDText>().texts);

		Enemy enemy = Duel.MeetBlocker();
		Assert.Equal(GameState.Combat, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(CombatScreen), UIController.instance.GetTopScreenType());
		float fullLife = enemy.currentLife;

		// Starts at normal speed and keeps the lowest Time.timeScale seen after any swipe; the
		// slow-motion killing blow must push it below 0.5.
		float slowestTime = 1f;
		HashSet<string> effects = new HashSet<string>();
		// At most 40 swipes, stopping early once the enemy's life reaches zero; the assertion
		// after the loop checks that it did.
		for (int i = 0; i < 40 && enemy.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			// The wrapped predicate never holds, so each swipe gets its full 22 frames while the
			// effects seen are noted in the set.
			EngineHost.RunUntil(Duel.NotingEffects(effects, () => false), 22);
			slowestTime = Mathf.Min(slowestTime, Time.timeScale);
		}
		Assert.True(enemy.currentLife <= 0);
		Assert.True(Duel.Bar("EnemyBox/LifeBar").value < 0.5f);
		Assert.NotEmpty(damageTexts);

		// The win event must fire within 300 frames, then the game must be back in Explore within
		// 600 more.
		Assert.True(EngineHost.RunUntil(Duel.NotingEffects(effects, () => won), 300));
		Assert.True(EngineHost.RunUntil(Duel.NotingEffects(effects, () => GameController.gameStateManager.currentState == GameState.Explore), 600));
		Assert.True(enemy.enemyController.IsDead);
		Assert.True(slowestTime < 0.5f, "the killing blow is shown in slow motion");
		Assert.Contains("Slash_Fire_power", effects);
		Assert.Contains("KillingEffect", effects);
		Assert.Empty(exceptions);
	}

	static void ParryEveryBlow()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		int perfectParries = 0;
		// Counts only perfect parries; a parry reported as not perfect adds zero.
		CombatManager.onPlayerParry += perfect => perfectParries += perfect ? 1 : 0;
		Enemy enemy = Duel.MeetBlocker();
		// The hero draws the sword first; the first blow lands while the swipe is blocked.
		EngineHost.RunUntil(() => CombatAction.GetInstance()._Hero.GetCurrentEvent().GetName() == HeroController.STATE_HIT_LEFT
			|| CombatAction.GetInstance()._Hero.GetCurrentEvent().GetName() == HeroController.STATE_HIT_RIGHT
			|| CombatAction.GetInstance()._Hero.GetCurrentEvent().GetName() == HeroController.STATE_HIT_UP, 200);
		// The 30 extra frames let the first blow finish, so the life recorded next already
		// includes its damage.
		EngineHost.Run(30);
		float life = Hero.currentLife;
		float enemyLife = enemy.currentLife;

		HashSet<string> effects = new HashSet<string>();
		// Five parries in a row; each ParryNextAttack must report success, then 20 frames pass
		// while effects are noted.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(Duel.ParryNextAttack());
			EngineHost.RunUntil(Duel.NotingEffects(effects, () => false), 20);
		}
		Assert.Contains("ParryParticle_Perfect", effects);

		// Unchanged life means none of the five blows got through.
		Assert.Equal(life, Hero.currentLife);
		Assert.Equal(5, perfectParries);
		Assert.True(enemy.currentLife < enemyLife, "a perfect parry deals a return hit");
		Assert.True(CombatManager.GetCurrentWrathNormalized() > 0);

		// Saving first makes the file on disk match the fight just played before it is read back.
		ParryTracking.GetInstance.Save();
		string file = Application.persistentDataPath + "/ParryTrackingDatabase.info";
		ParryTrackingDatabase saved;
		using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
		{
			saved = ParryTrackingDatabase.Read(reader);
		}
		// The parry records are kept per demon type; this takes the entry for the Fury blocker.
		ParryTrackingDatabase.Enemy blocker = saved.EnemyList.Find(e => e.DemonType == "BlockerFury");
		int successes = 0;
		// Sums successful parries over every attack in the blocker's entry, since each attack has
		// its own record.
		foreach (ParryTrackingDatabase.Fails attack in blocker.FaildList.Values)
		{
			successes += attack.SucecfullParrys;
		}
		Assert.True(successes >= 5);
		Assert.Empty(exceptions);
	}

	static void LoseThenFightAgain()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		// The hero runs off from where he respawns, and stands still where the blocker beats him.
		Explore.Tap(Explore.Centre);
		EngineHost.Run(90);
		Explore.Tap(Explore.Centre);
		EngineHost.Run(10);
		Duel.LoseToBlocker();
		HealAfterDeathPopup heal = null;
		// The predicate stores the popup it finds, so the heal variable holds it once RunUntil
		// returns true.
		Assert.True(EngineHost.RunUntil(() => (heal = Object.FindObjectOfType<HealAfterDeathPopup>()) != null, 300));
		// Healing goes through the watch-video button, the same path as in the next scenario.
		UICamera.SimulateClick(heal.transform.Find("Content/WatchVideoButton").gameObject);
		EngineHost.Run(60);

		// Taken after the heal has had 60 frames, so it is where the hero respawned.
		Vector3 respawned = Hero.ingameModel.transform.position;
		Explore.Tap(Explore.Centre);
		EngineHost.Run(30);
		Assert.Equal(StatusEnum.Moving, PlayerStatus.GetInstance().Status);
		// Moving more than one unit from the respawn point shows he is not stuck after the lost
		// fight.
		Assert.True(Vector3.Distance(respawned, Hero.ingameModel.transform.position) > 1f);
		Explore.Tap(Explore.Centre);

		Enemy next = Duel.MeetBlocker();
		Assert.Equal(GameState.Combat, GameController.gameStateManager.currentState);
		// The combat that starts must be against the new demon, not the one that won the last
		// fight.
		Assert.Same(next, CombatManager.currentEnemy);
		for (int i = 0; i < 40 && next.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			EngineHost.Run(22);
		}
		Assert.True(next.currentLife <= 0);
		Assert.Empty(exceptions);
	}

	static void LoseThenHealBesideTheDemon()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		// The hero respawns where he stood, in reach of the demon that beat him.
		Duel.LoseToBlocker();
		HealAfterDeathPopup heal = null;
		Assert.True(EngineHost.RunUntil(() => (heal = Object.FindObjectOfType<HealAfterDeathPopup>()) != null, 300));
		UICamera.SimulateClick(heal.transform.Find("Content/WatchVideoButton").gameObject);
		// Subscribed only after the heal is clicked, so only hits on the healed hero are recorded.
		List<System.Type> screensHitOn = new List<System.Type>();
		CombatManager.onHitPlayer += hit => screensHitOn.Add(UIController.instance.GetTopScreenType());
		EngineHost.Run(300);
		Assert.NotEmpty(screensHitOn);
		// Every recorded hit must land while the combat screen is on top.
		Assert.All(screensHitOn, screen => Assert.Equal(typeof(CombatScreen), screen));
		Assert.Equal(GameState.Combat, GameController.gameStateManager.currentState);
		Assert.Empty(exceptions);
	}

	static void ParryTheWrongWay()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		List<CombatManager.ParryEvaluation> evaluations = new List<CombatManager.ParryEvaluation>();
		CombatManager.onParryEvaluation += evaluations.Add;
		bool parried = false;
		CombatManager.onPlayerParry += perfect => parried = true;
		Duel.MeetBlocker();
		EngineHost.Run(100);
		CombatAction combat = CombatAction.GetInstance();

		// Waits up to 240 frames until the parry window is open and the demon has an attack to
		// parry.
		Assert.True(EngineHost.RunUntil(() => combat.GetParryWindowOpened() && combat._CurOpponent.GetCurrentAttack() != null, 240));
		float life = Hero.currentLife;
		// Counter turns the attack's perfect-parry swipe into a screen direction; negating it
		// gives the opposite way.
		Vector2 right = Duel.Counter(combat._CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry());
		// The attack's animation name is taken before the swipe, as it keys the blow in the parry
		// file.
		string attack = combat.Enemy.GetComponent<LazyAnimationList>().LastPlayedAnimation;
		// Cleared so only verdicts given to the wrong-way swipe are checked.
		evaluations.Clear();
		Duel.Swipe(new Vector2(-right.x, -right.y));
		EngineHost.Run(40);

		Assert.False(parried);
		Assert.True(Hero.currentLife < life);
		Assert.Contains(CombatManager.ParryEvaluation.WrongDirection, evaluations);

		// The parry file books the blow as a missed angle, not a missed timing.
		ParryTrackingDatabase.Fails blow = SavedBlockerFails()[attack];
		// One failed angle and no failed timing for this attack.
		Assert.Equal(1, blow.FailedAngle);
		Assert.Equal(0, blow.FaildTiming);
		Assert.Empty(exceptions);
	}

	static void ParryThenTheWrongWay()
	{
		Duel.EnterWorld();
		List<CombatManager.ParryEvaluation> evaluations = new List<CombatManager.ParryEvaluation>();
		CombatManager.onParryEvaluation += evaluations.Add;
		bool parried = false;
		CombatManager.onPlayerParry += perfect => parried = true;
		Duel.MeetBlocker();
		EngineHost.Run(100);
		// A successful parry first, so the next blow is graded after one.
		Assert.True(Duel.ParryNextAttack());
		Assert.True(EngineHost.RunUntil(() => parried, 60));

		CombatAction combat = CombatAction.GetInstance();
		Assert.True(EngineHost.RunUntil(() => combat.GetParryWindowOpened() && combat._CurOpponent.GetCurrentAttack() != null, 240));
		Vector2 right = Duel.Counter(combat._CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry());
		evaluations.Clear();
		Duel.Swipe(-right);
		EngineHost.Run(40);
		// Exactly one verdict: the earlier parry leaves nothing that is graded again with the
		// wrong-way swipe.
		Assert.Equal(new[] { CombatManager.ParryEvaluation.WrongDirection }, evaluations);
	}

	static void VerdictLeftInAFinishedFight()
	{
		Duel.EnterWorld();
		List<CombatManager.ParryEvaluation> evaluations = new List<CombatManager.ParryEvaluation>();
		CombatManager.onParryEvaluation += evaluations.Add;
		Duel.MeetBlocker();
		EngineHost.Run(100);
		CombatAction combat = CombatAction.GetInstance();
		Assert.True(EngineHost.RunUntil(() => combat.GetParryWindowOpened() && combat._CurOpponent.GetCurrentAttack() != null, 240));
		// A wrong-way swipe against the blow, and the demon falls before the blow lands.
		Duel.Swipe(-Duel.Counter(combat._CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry()));
		// The demon dies while the wrong-way swipe is still waiting for its blow.
		Duel.KillCurrentEnemy();
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 900));

		// The next demon's first blow lands with no swipe against it.
		evaluations.Clear();
		Duel.MeetBlocker();
		Assert.True(EngineHost.RunUntil(() => evaluations.Count > 0, 600));
		// The new fight's first verdict must be Successful, not the WrongDirection left from the
		// swipe before the kill.
		Assert.Equal(CombatManager.ParryEvaluation.Successful, evaluations[0]);
		// No blow in the saved file has a failed angle, so the leftover swipe was never booked.
		foreach (ParryTrackingDatabase.Fails blow in SavedBlockerFails().Values)
		{
			Assert.Equal(0, blow.FailedAngle);
		}
	}

	static void StartWithNoEnemy()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		// A start with no enemy is turned down and leaves the hero out of combat.
		SingletonMono<CombatController>.GetInstance().StartCombat(null);
		Assert.NotEqual(StatusEnum.Combat, PlayerStatus.GetInstance().Status);

		Enemy enemy = Duel.MeetBlocker();
		Assert.Equal(GameState.Combat, GameController.gameStateManager.currentState);
		// The controller's enemy is the GameObject of the demon just met.
		Assert.Same(enemy.enemyGo, SingletonMono<CombatController>.GetInstance().Enemy);
		Assert.Empty(exceptions);
	}

	/// <summary>
	/// The parry file as the game saves it: the Fury blocker's failed blows by attack.
	/// </summary>
	static Dictionary<string, ParryTrackingDatabase.Fails> SavedBlockerFails()
	{
		// Saved first so the file read matches the game's current records.
		ParryTracking.GetInstance.Save();
		using (BinaryReader reader = new BinaryReader(File.OpenRead(Application.persistentDataPath + "/ParryTrackingDatabase.info")))
		{
			// The using block disposes the reader once Read has returned the whole database.
			return ParryTrackingDatabase.Read(reader).EnemyList.Find(e => e.DemonType == "BlockerFury").FaildList;
		}
	}

	static void CloseAScreenAfterAFight()
	{
		Duel.EnterWorld();
		List<string> exceptions = Duel.CollectCombatExceptions();
		// Wrath is unlocked and not yet tried; the map is open.
		FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.Wrath, true);
		FeatureUnlockSystem.UnlockFeature("49806987-7efc-4a00-ad8a-02b9f809dd2d", true);
		// Taken before the fight so its alpha can be watched during and after it.
		UIPanel prompt = Object.FindObjectOfType<TutorialMessageModule>().GetComponent<UIPanel>();
		Enemy enemy = Duel.MeetBlocker();
		// In the fight the prompt holds the fight until the portrait is tapped.
		Assert.True(EngineHost.RunUntil(() => CombatManager.isPaused && prompt.alpha == 1f, 120));
		// Tapping the wrath button is the portrait tap that lets the fight go on.
		UICamera.SimulateClick(GameObject.Find("WrathButton"));
		for (int i = 0; i < 40 && enemy.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			EngineHost.Run(22);
		}
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 900));
		// Sixty frames let the return to Explore settle before the map opens.
		EngineHost.Run(60);

		UICamera.SimulateClick(GameObject.Find("MapButton"));
		EngineHost.Run(5);
		Assert.Equal(typeof(MapScreen), UIController.instance.GetTopScreenType());
		UICamera.SimulateClick(GameObject.Find("CloseButton"));
		EngineHost.Run(120);
		// After the map closes in the world the prompt stays hidden and combat is not paused.
		Assert.Equal(0f, prompt.alpha);
		Assert.False(CombatManager.isPaused);
		Assert.Empty(exceptions);
	}
}
