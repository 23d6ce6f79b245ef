/*
 * Checks the exploring HUD, the name tag pool and the level-up gold payout. Each fact hands a
 * static scenario to Isolated.Run, so it runs against a freshly loaded copy of the game with its
 * own statics. The scenarios boot into exploring with chosen features unlocked, then act through
 * UIController, the loot manager and game events. They step frames with EngineHost until the HUD
 * reacts.
 */
using System.Collections.Generic;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class ExploreHudTest
{
	/// <summary>
	/// Feature ids the scenarios pass to Screens.BootIntoExplore; Hud leaves MapFeature out, so the
	/// map button starts hidden and can be unlocked mid-scenario.
	/// </summary>
	const string HeroMenuFeature = "a741d8b5-f50c-4e08-9767-6b8854052dcd";
	const string JournalFeature = "380d38e7-df9a-44eb-a3e0-6ac19a634231";
	const string CompassFeature = "987541f4-49bb-4fbd-9107-a404b098ef17";
	const string NotificationsFeature = "ba8819da-c9cf-40da-98e9-cda921ddff04";
	const string MapFeature = "49806987-7efc-4a00-ad8a-02b9f809dd2d";
	const string MaterialsGoldFeature = "36cceeb7-b199-44d8-88a2-369d71ae8118";

	[Fact]
	public void ExploringShowsTheUnlockedButtonsBreadcrumbsAndTheCompassHeading()
	{
		Isolated.Run(typeof(ExploreHudTest), nameof(Hud));
	}

	[Fact]
	public void NameTagsFollowTheirTargetAndGoBackToThePoolAfterFadingOut()
	{
		Isolated.Run(typeof(ExploreHudTest), nameof(NameTags));
	}

	[Fact]
	public void TheLevelUpButtonPaysTheLevelsGold()
	{
		Isolated.Run(typeof(ExploreHudTest), nameof(LevelUpGold));
	}

	static void LevelUpGold()
	{
		Screens.BootIntoExplore(HeroMenuFeature, MaterialsGoldFeature);
		GameObject collect = UIController.instance.GetTopScreen().transform.Find("CollectLevelUpButton").gameObject;
		Assert.False(collect.activeSelf);
		int gold = Hero.inventory.hardCurrency;
		// The collect button must start inactive; an XP reward of Hero.GetTotalXp(1) + 5 is
		// expected to bring it up within 900 frames.
		Hero.lootManager.LootItems(new List<Loot> { new Loot(new MaterialReward(MaterialReward.MaterialType.Experience, Hero.GetTotalXp(1) + 5), Loot.Importance.Minor, Loot.Kind.Generic) });
		Assert.True(EngineHost.RunUntil(() => collect.activeInHierarchy, 900));

		UICamera.SimulateClick(collect);
		// Waiting for any rise first and then checking the exact amount keeps the assertion from
		// running before the payout lands: with 100 gold before the click, 110 is expected.
		Assert.True(EngineHost.RunUntil(() => Hero.inventory.hardCurrency > gold, 600));
		Assert.Equal(gold + 10, Hero.inventory.hardCurrency);
		Assert.Equal(Hero.level, Hero.lastCollectedLevel);
	}

	static void Hud()
	{
		Screens.BootIntoExplore(HeroMenuFeature, JournalFeature, CompassFeature, NotificationsFeature);
		// The returned list is checked empty at the end, so UI errors logged anywhere in the
		// scenario fail it.
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());

		Transform hud = UIController.instance.GetTopScreen().transform;
		Assert.True(hud.Find("HeroButton").gameObject.activeSelf);
		Assert.True(hud.Find("JournalButton").gameObject.activeSelf);
		Assert.False(hud.Find("MapButton").gameObject.activeSelf);
		Assert.False(hud.Find("PotionButton").gameObject.activeSelf);
		Assert.Equal("1", hud.Find("LifeBar/Level").GetComponent<UILabel>().text);
		Assert.Equal(1f, hud.Find("LifeBar").GetComponent<UISlider>().value);

		// A newly unlocked journal shows a breadcrumb on its button.
		Assert.True(hud.Find("JournalButton/Breadcrumb").gameObject.activeSelf);
		GameObject heroBreadcrumb = hud.Find("HeroButton/Breadcrumb").gameObject;
		Assert.False(heroBreadcrumb.activeSelf);
		// A finished forging fires its event, which shows once its notification is fully in.
		GameEventManager.FireGameEvent(GameEventType.SwordForgingCompleted);
		// Two frames after the event alone the breadcrumb is still off; it is expected only once
		// the gear notification created next is shown, within 60 frames.
		EngineHost.Run(2);
		Assert.False(heroBreadcrumb.activeSelf);
		UIController.instance.CreateGearNotification(new[] { NotificationManager.Category.SwordForging }, null, "Sword", "ready",
			SpriteID.None, GameEventType.SwordForgingCompleted);
		Assert.True(EngineHost.RunUntil(() => heroBreadcrumb.activeSelf, 60));

		// Unlocking the map while exploring announces it and brings up its button.
		FeatureUnlockSystem.UnlockFeature(MapFeature);
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<AnnouncementNotification>() != null, 300));
		Assert.True(hud.Find("MapButton").gameObject.activeSelf);

		// The compass strip reads the game camera's heading.
		CompassModule compass = hud.GetComponentInChildren<CompassModule>();
		UILabel heading = compass.transform.Find("Heading").GetComponent<UILabel>();
		string[] headings = { "N", "E", "S", "W" };
		for (int i = 0; i < 4; i++)
		{
			// Pitch stays at 20 degrees while yaw steps 0, 90, 180, 270, and the label must read
			// N, E, S, W in turn.
			DorteVan.GameCamera.gameObject.transform.rotation = Quaternion.Euler(20f, i * 90f, 0f);
			EngineHost.Run(1);
			Assert.Equal(headings[i], heading.text);
		}
		Assert.Empty(errors);
	}

	static void NameTags()
	{
		Screens.BootIntoExplore();
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		GameObject demon = new GameObject("Demon");
		demon.transform.position = new Vector3(12f, 3f, -4f);

		NameTag tag = UIController.instance.RequestNameTag(demon.transform, NameTag.Kind.Enemy);
		Assert.IsType<EnemyNameTag>(tag);
		// A second request for the same target returns the same tag rather than a new one.
		Assert.Same(tag, UIController.instance.RequestNameTag(demon.transform, NameTag.Kind.Enemy));
		UIPanel panel = tag.transform.Find("Panel").GetComponent<UIPanel>();

		tag.SetState(NameTag.State.Simple);
		// Thirty frames let the Simple state fade the panel fully in; the tag sits on its target
		// and follows it one frame after it moves.
		EngineHost.Run(30);
		Assert.Equal(1f, panel.alpha);
		Assert.Equal(demon.transform.position, tag.transform.position);
		demon.transform.position = new Vector3(20f, 3f, 0f);
		EngineHost.Run(1);
		Assert.Equal(demon.transform.position, tag.transform.position);

		// Released tags fade out, leave the scene and serve the next request.
		tag.SetState(NameTag.State.Release);
		EngineHost.Run(30);
		Assert.False(tag.gameObject.activeSelf);
		GameObject other = new GameObject("OtherDemon");
		// The faded, deactivated tag serves a different target, so it went back to the pool and
		// was retargeted.
		Assert.Same(tag, UIController.instance.RequestNameTag(other.transform, NameTag.Kind.Enemy));
		Assert.True(tag.CompareTarget(other.transform));
		Assert.Empty(errors);
	}
}
