/*
 * These tests open the hero screen through the explore HUD's HeroButton. Each scenario boots with
 * only the features it passes to BootIntoExplore. One scenario checks that the gear buttons follow
 * the unlocked features, that gear pages slide in and close before the screen itself does, and
 * that tapping the hero zooms onto his stats. Another checks that the menu model holds still until
 * a sideways drag turns it. A third fakes a small memory size and checks that the shard selector
 * background still gets a texture.
 */
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class PlayerScreenTest
{
	/// <summary>
	/// Every scenario passes HeroMenuFeature, because without it the HeroButton that opens the
	/// screen cannot be reached.
	/// </summary>
	const string HeroMenuFeature = "a741d8b5-f50c-4e08-9767-6b8854052dcd";
	const string SwordFeature = "56af9182-4bb4-4f0f-b105-8ce1b232be74";
	const string ArmorFeature = "32a2e3a6-0da5-478a-b3b0-dc01d852b490";
	const string ShardFeature = "421e832a-c622-4a22-ad26-5055bf920271";

	[Fact]
	public void TheHeroScreenSlidesInUnlockedGearPagesAndZoomsOnTheHeroStats()
	{
		Isolated.Run(typeof(PlayerScreenTest), nameof(HeroScreen));
	}

	[Fact]
	public void TheHeroStandsStillOnTheHeroScreenAndASidewaysDragTurnsHim()
	{
		Isolated.Run(typeof(PlayerScreenTest), nameof(TurnHero));
	}

	[Fact]
	public void OnALowMemoryDeviceTheHeroScreenLoadsTheShardSelectorBackground()
	{
		Isolated.Run(typeof(PlayerScreenTest), nameof(LowMemoryHeroScreen));
	}

	static void LowMemoryHeroScreen()
	{
		// The memory size is set before booting, so the screen is built for a 512 MB device.
		SystemInfo.systemMemorySize = 512;
		Screens.BootIntoExplore(HeroMenuFeature, ShardFeature);
		// Exceptions are collected from here on, so failures during boot are not counted.
		List<string> exceptions = Story.CollectExceptions();
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		Assert.Empty(exceptions);
		Transform background = UIController.instance.GetTopScreen().transform.Find("_ShardSocketModule/ShardSelectorPanel/_ShardSelectorModule/SelectorBackgroundPanel/selectorbackground");
		// A null mainTexture means the background was never loaded.
		Assert.NotNull(background.GetComponent<UITexture>().mainTexture);
	}

	static void TurnHero()
	{
		Screens.BootIntoExplore(HeroMenuFeature);
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		GameObject hero = UIController.instance.GetTopScreen().transform.Find("HeroContainer").gameObject;
		Vector3 facing = Hero.uiModel.transform.localEulerAngles;
		// Comparing the angles exactly after 120 idle frames proves the menu model has no idle
		// turning.
		EngineHost.Run(120);
		Assert.Equal(facing, Hero.uiModel.transform.localEulerAngles);

		// One press, five drags of 30 units along x with a frame after each, then the release: 150
		// units of sideways drag in total.
		UICamera.SimulatePress(hero, true);
		for (int i = 0; i < 5; i++)
		{
			UICamera.SimulateDrag(hero, new Vector2(30, 0));
			EngineHost.Run(1);
		}
		UICamera.SimulatePress(hero, false);
		Vector3 turned = Hero.uiModel.transform.localEulerAngles;
		// DeltaAngle handles the wrap past 360, so a turn from 350 to 20 degrees counts as 30.
		// Only y may change; z must match to three decimal places.
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(facing.y, turned.y)) > 30f);
		Assert.Equal(facing.z, turned.z, 3);
	}

	static void HeroScreen()
	{
		Screens.BootIntoExplore(HeroMenuFeature, SwordFeature, ArmorFeature);
		// The sword and armour pages were opened before.
		FeatureUnlockSystem.UseFeature(SwordFeature);
		// Marking both features as used keeps them from asking for attention when the screen
		// opens.
		FeatureUnlockSystem.UseFeature(ArmorFeature);
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");

		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		Assert.Equal(typeof(PlayerScreen), UIController.instance.GetTopScreenType());
		Assert.Equal(GameState.Menu, GameController.gameStateManager.currentState);
		PlayerScreen screen = (PlayerScreen) UIController.instance.GetTopScreen();
		Transform buttons = screen.transform.Find("Buttons");
		Assert.True(buttons.Find("Sword").GetComponent<Collider>().enabled);
		// No helmet feature was passed, so the Helmet button takes no click and shows its Locked
		// child.
		Assert.False(buttons.Find("Helmet").GetComponent<Collider>().enabled);
		Assert.True(buttons.Find("Helmet/Locked").gameObject.activeSelf);

		// A gear button slides in its page; back closes the page first.
		UICamera.SimulateClick(buttons.Find("Sword").gameObject);
		EngineHost.Run(10);
		PlayerScreenSlideInModule page = screen.GetComponentInChildren<PlayerScreenSlideInModule>();
		Assert.Equal(ContentType.Sword, page.currentContent);
		Assert.True(page.transform.Find("Tabs/Sword").gameObject.activeSelf);
		// screenSectionActive is true while a gear page is open. The first CloseStrap click only
		// clears it and leaves the screen on top.
		Assert.True(screen.screenSectionActive);
		UICamera.SimulateClick(GameObject.Find("CloseStrap"));
		EngineHost.Run(10);
		Assert.False(screen.screenSectionActive);
		Assert.Equal(typeof(PlayerScreen), UIController.instance.GetTopScreenType());

		// Tapping the hero zooms in on his stats.
		UICamera.SimulateClick(screen.transform.Find("HeroContainer").gameObject);
		EngineHost.Run(20);
		Transform stats = screen.transform.Find("Focus/Stats");
		Assert.True(stats.gameObject.activeInHierarchy);
		// The expected text joins the rounded minimum and maximum attack with " - ", the same way
		// the stats label shows them.
		string attack = Hero.sword.attack.min.Round() + " - " + Hero.sword.attack.max.Round();
		Assert.Equal(attack, stats.Find("Attack").GetComponent<UILabel>().text);
		// Tapping the Shadow behind the stats closes the zoom. After 20 frames the stats are no
		// longer active in the hierarchy.
		UICamera.SimulateClick(screen.transform.Find("Focus/Shadow").gameObject);
		EngineHost.Run(20);
		Assert.False(stats.gameObject.activeInHierarchy);

		// Another part of the game opens the armour page directly.
		UIController.instance.ShowPlayerScreen(ContentType.Armor);
		EngineHost.Run(10);
		// The page module found earlier is reused, which shows that ShowPlayerScreen switches the
		// existing page rather than making a new one.
		Assert.Equal(ContentType.Armor, page.currentContent);
		UICamera.SimulateClick(GameObject.Find("CloseStrap"));
		EngineHost.Run(10);
		// The first CloseStrap closes the armour page and the second leaves the hero screen, which
		// returns the game to the Explore state.
		UICamera.SimulateClick(GameObject.Find("CloseStrap"));
		EngineHost.Run(10);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Empty(errors);
	}
}
