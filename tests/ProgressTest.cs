/*
 * Each fact runs one static scenario through Isolated.Run, named with nameof. Most scenarios start
 * with Game.Boot, open an error log with Errors, and build the module under test with
 * ModuleFactory right on the UI root instead of going through the menus. They then drive it with
 * Click, Popup and Label, running a set number of frames after each action. Resources are set on
 * Hero.inventory before each action, so costs can be checked as exact differences. The throne
 * scenarios instead load a saved zone through EnterThroneRoom and move the hero with the Explore
 * helpers. Refusal scenarios check that nothing changed and that no errors were logged, or exactly
 * one where a refused call is expected to log.
 */
using System;
using System.Collections.Generic;
using DorteVan;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero's progress: forging gear, gear on the models, shards, shard ore, potions, relics and
/// experience.
/// </summary>
public class ProgressTest
{
	[Fact]
	public void ForgingChargesMaterialsRunsTheForgeAndTheClaimRaisesTheLevel()
	{
		Isolated.Run(typeof(ProgressTest), nameof(Forge));
	}

	[Fact]
	public void ForgingIsRefusedWithoutMaterialsGoldOrAboveTheLevelCap()
	{
		Isolated.Run(typeof(ProgressTest), nameof(ForgeRefused));
	}

	[Fact]
	public void EquippedGearShowsOnTheHeroAndTheMenuModelAndTheSwordMovesToTheBack()
	{
		Isolated.Run(typeof(ProgressTest), nameof(GearView));
	}

	[Fact]
	public void AShardFromTheSelectorFillsItsSocketAndEvolvingConsumesThreeShardsAndTitanite()
	{
		Isolated.Run(typeof(ProgressTest), nameof(Shards));
	}

	[Fact]
	public void EvolvingNeedsThreeFeedShardsAndEnoughTitanite()
	{
		Isolated.Run(typeof(ProgressTest), nameof(EvolveRefused));
	}

	[Fact]
	public void EvolvingAShardOneLevelBelowTheCapWithTopLevelFeedersStopsAtTheCap()
	{
		Isolated.Run(typeof(ProgressTest), nameof(EvolveToTheCap));
	}

	[Fact]
	public void TheSmallOreCostsAVideoAndBreaksIntoAShardTheMediumOreCostsMaterials()
	{
		Isolated.Run(typeof(ProgressTest), nameof(Ore));
	}

	[Fact]
	public void TheMediumOreWithoutMaterialsGivesNothing()
	{
		Isolated.Run(typeof(ProgressTest), nameof(OreRefused));
	}

	[Fact]
	public void TheMinersMarketOnTheHeroScreenOffersTheFirstSmallOreForFree()
	{
		Isolated.Run(typeof(ProgressTest), nameof(FreeOre));
	}

	[Fact]
	public void PotionsBrewHurryUnlockAndHealWhenDrunk()
	{
		Isolated.Run(typeof(ProgressTest), nameof(Potions));
	}

	[Fact]
	public void APotionUnlockWithoutGoldUnlocksNothing()
	{
		Isolated.Run(typeof(ProgressTest), nameof(PotionUnlockRefused));
	}

	[Fact]
	public void ARelicDeliveredToItsThroneJoinsTheSkeletonHealsAndRaisesTheWorldLevel()
	{
		Isolated.Run(typeof(ProgressTest), nameof(Relic));
	}

	[Fact]
	public void ARelicIsNotPlacedOnAnotherThroneOrTwice()
	{
		Isolated.Run(typeof(ProgressTest), nameof(RelicRefused));
	}

	[Fact]
	public void ExperienceFromLootLevelsTheHeroUpAndHeals()
	{
		Isolated.Run(typeof(ProgressTest), nameof(Experience));
	}

	[Fact]
	public void ExperienceLootedWhileExploringFillsTheBarAndAnnouncesTheLevelUp()
	{
		Isolated.Run(typeof(ProgressTest), nameof(ExperienceWhileExploring));
	}

	[Fact]
	public void TappingThePotionInAFightHealsTheHeroAndEmptiesTheBottle()
	{
		Isolated.Run(typeof(ProgressTest), nameof(DrinkInCombat));
	}

	static void Forge()
	{
		Game.Boot();
		var errors = Errors();
		// Twenty titanite and ten gold are fixed starting amounts. With a titanite cost of 6, for
		// example, exactly 14 must remain after the start.
		Hero.inventory.titanite = 20;
		Hero.inventory.hardCurrency = 10;
		int titaniteCost = Hero.helmet.titaniteToNextLevel;
		int goldCost = Hero.helmet.speedUpCost;
		float critical = Hero.criticalDamageModifier;
		// If either cost were zero, the later remainder asserts would pass with nothing charged.
		Assert.True(titaniteCost > 0 && goldCost > 0);

		var content = ModuleFactory.CreateModule<PlayerScreenGearContentModule>(UIController.instance.uiRoot.gameObject);
		// SetupContent picks the helmet page before Show, so the MaterialUpgradeModule found below
		// is the helmet's.
		content.SetupContent(ContentType.Helmet);
		content.Show();
		EngineHost.Run(5);
		var forge = content.GetComponentInChildren<MaterialUpgradeModule>();

		Click(forge, "ButtonSection/StartUpgradeButton");
		// The start button only opens a preview. Titanite is charged and forging starts only when
		// its UpgradeButton is clicked.
		Click(Popup<UpgradePreviewPopup>(), "UpgradeButton");
		Assert.Equal(GearUpgradeState.Forging, Hero.helmet.upgradeState);
		Assert.Equal(20 - titaniteCost, Hero.inventory.titanite);
		Assert.True(Hero.helmet.remainingUpgradeDuration > TimeSpan.Zero);
		// Sixty frames give the forging timer time to write its text.
		EngineHost.Run(60);
		Assert.NotEqual(string.Empty, Label(forge, "ForgingSection/ForgingTimer"));

		Click(forge, "ButtonSection/FinishForgeButton");
		// Finishing early asks for gold, and only SpendButton takes it. The state then moves to
		// Claim, but the level stays at 1 until the claim.
		Click(Popup<GoldConfirmationPopup>(), "SpendButton");
		Assert.Equal(GearUpgradeState.Claim, Hero.helmet.upgradeState);
		Assert.Equal(10 - goldCost, Hero.inventory.hardCurrency);
		Assert.Equal(1, Hero.helmet.level);

		Click(forge, "ButtonSection/ClaimButton");
		// The level rises some frames after the claim. RunUntil's result is not checked here, so
		// the Equal below reports a timeout.
		EngineHost.RunUntil(() => Hero.helmet.level == 2, 120);
		Assert.Equal(2, Hero.helmet.level);
		Assert.Equal(GearUpgradeState.Waiting, Hero.helmet.upgradeState);
		Assert.True(Hero.criticalDamageModifier > critical);
		// The menu model's name carries the new level, "UICurrentHelmet" followed by 2.
		Assert.Equal("UICurrentHelmet2", Hero.helmet.uiModel.name);
		Assert.Empty(errors);
	}

	static void ForgeRefused()
	{
		Game.Boot();
		var errors = Errors();
		// No materials were set after boot, so the helmet cannot be afforded. Both charge calls
		// return false and leave the state at Waiting.
		Assert.False(Hero.helmet.canAffordUpgrade);
		Assert.False(Hero.helmet.ChargeAndUpgrade());
		Assert.False(Hero.helmet.ChargeAndSpeedUp());
		Assert.Equal(GearUpgradeState.Waiting, Hero.helmet.upgradeState);

		var content = ModuleFactory.CreateModule<PlayerScreenGearContentModule>(UIController.instance.uiRoot.gameObject);
		content.SetupContent(ContentType.Helmet);
		content.Show();
		EngineHost.Run(5);
		var forge = content.GetComponentInChildren<MaterialUpgradeModule>();
		// The start button stays visible, but its collider is off so it takes no click.
		Assert.False(forge.transform.Find("ButtonSection/StartUpgradeButton").GetComponent<Collider>().enabled);

		// A helmet at its first cap waits for the hero to reach the matching player cap.
		Hero.helmet.SetLevel_debug(LevelCapData.dataSource.helmet.caps[0]);
		Assert.True(Hero.helmet.isCapped);
		// SetupContent runs again so the page reflects the new level. The capped section then
		// replaces the start button.
		content.SetupContent(ContentType.Helmet);
		Assert.True(forge.transform.Find("CappedSection").gameObject.activeSelf);
		Assert.False(forge.transform.Find("ButtonSection/StartUpgradeButton").gameObject.activeSelf);
		Assert.Empty(errors);
	}

	static void GearView()
	{
		Game.Boot();
		var errors = Errors();
		// StartPlay attaches the gear views that the following IsChildOf checks depend on.
		var hero = StartPlay();

		Assert.True(Hero.sword.ingameModel.transform.IsChildOf(hero.transform));
		Assert.True(Hero.helmet.ingameModel.transform.IsChildOf(hero.transform));
		Assert.True(HeroGearIngameController.currentArmor.transform.IsChildOf(hero.transform));
		// A fresh profile shows the tier-one armour; the "(Clone)" suffix comes from instantiating
		// it.
		Assert.Equal("armor_tier01(Clone)", HeroGearIngameController.currentArmor.name);
		Assert.NotNull(Hero.uiModel.GetComponentInChildren<GearController>());
		Assert.True(HeroGearUIController.currentArmor.transform.IsChildOf(Hero.uiModel.transform));

		// Exploring puts the sword on the back, combat in the hand.
		Hero.ingameController.SetSwordPositionHand(false);
		Assert.Equal("SwordAnchorBack", Hero.sword.ingameModel.transform.parent.name);
		// CheckSword is false with the sword on the back and true in the hand.
		Assert.False(Hero.ingameController.CheckSword());
		Hero.ingameController.SetSwordPositionHand(true);
		Assert.Equal("SwordAnchorHand", Hero.sword.ingameModel.transform.parent.name);
		Assert.True(Hero.ingameController.CheckSword());

		// Three armor levels share a mesh; the fourth brings the next tier on both models. Each
		// helmet level, the fourth too, sits on the hero's head.
		for (int i = 0; i < 3; i++)
		{
			Hero.armor.LevelUp();
			Hero.helmet.LevelUp();
			// Five frames after each pair of level-ups let the models swap before the next one.
			EngineHost.Run(5);
		}
		Hero.sword.LevelUp();
		EngineHost.Run(10);
		Assert.True(Hero.helmet.ingameModel.transform.IsChildOf(hero.transform));
		Assert.Equal("armor_tier02(Clone)", HeroGearIngameController.currentArmor.name);
		Assert.True(HeroGearIngameController.currentArmor.transform.IsChildOf(hero.transform));
		Assert.Equal("armor_tier02(Clone)", HeroGearUIController.currentArmor.name);
		Assert.True(Hero.sword.ingameModel.transform.IsChildOf(hero.transform));
		// An enum concatenated into a string gives its name, so the expected name is
		// "IngameSword2" after one level-up from level 1.
		Assert.Equal("Ingame" + GearType.Sword + 2, Hero.sword.ingameModel.name);
		Assert.Empty(errors);
	}

	static void Shards()
	{
		Game.Boot();
		var errors = Errors();
		FeatureUnlockSystem.UnlockFeature("dc2c3f71-9b30-4010-8745-ea2066666f78", true);
		FeatureUnlockSystem.UnlockFeature("a1980405-4137-4fe6-8cfd-45dce117ce2e", true);
		// One level-1 master and three level-2 feeds, all of the Life kind, give the selector four
		// shards and the evolver its full feed.
		var master = new Shard(Shard.Kind.Life, 1);
		var feeds = new[] { new Shard(Shard.Kind.Life, 2), new Shard(Shard.Kind.Life, 2), new Shard(Shard.Kind.Life, 2) };
		Hero.shardManager.Add(master);
		foreach (var feed in feeds)
		{
			Hero.shardManager.Add(feed);
		}
		// maxLife is read before socketing, so the bonus can be checked as an exact sum.
		float life = Hero.maxLife;

		var sockets = ModuleFactory.CreateModule<ShardSocketModule>(UIController.instance.uiRoot.gameObject);
		sockets.Show();
		Click(sockets, "HeroicSocket");
		var listed = sockets.GetComponentsInChildren<ShardListModule>();
		// All four added shards are listed, including the feeds.
		Assert.Equal(4, listed.Length);
		// The list entry is matched by reference, so it is the master and not an equal shard.
		var entry = Array.Find(listed, item => item.shard == master);
		UICamera.SimulateClick(entry.gameObject);
		EngineHost.Run(5);
		Assert.Same(master, Hero.shardManager.heroic);
		// Socketing the master adds exactly its effectValue to maxLife.
		Assert.Equal(life + master.effectValue, Hero.maxLife);
		Assert.NotNull(sockets.transform.Find("HeroicSocket/Holder").GetComponentInChildren<ShardModel>());

		// A second tap on the open socket takes the shard out again.
		Click(sockets, "HeroicSocket");
		Click(sockets, "HeroicSocket");
		Assert.Null(Hero.shardManager.heroic);
		Assert.Equal(life, Hero.maxLife);

		FeatureUnlockSystem.UnlockFeature("9a27b00e-e07e-485e-9441-6d7653fd3abd", true);
		// PickAndEvolve funds exactly one evolve and taps Evolve. The popup's ConfirmButton then
		// starts it, and 200 frames let it finish.
		PickAndEvolve(master, feeds);
		Click(Popup<ShardEvolvePopup>(), "ConfirmButton");
		EngineHost.Run(200);

		// The three feeds are consumed, leaving only the master. Titanite ends at zero because
		// exactly evolveCost was given.
		Assert.Equal(new List<Shard> { master }, Hero.shardManager.inventory);
		Assert.True(master.level > 1);
		Assert.Equal(0, Hero.inventory.titanite);
		Assert.Empty(errors);
	}

	static void EvolveRefused()
	{
		Game.Boot();
		var errors = Errors();
		var shards = new[] { new Shard(Shard.Kind.Life, 1), new Shard(Shard.Kind.Life, 1), new Shard(Shard.Kind.Life, 1) };
		foreach (var shard in shards)
		{
			Hero.shardManager.Add(shard);
		}
		// Titanite is set one below evolveCost, so CanAffordEvolve must be false.
		Hero.inventory.titanite = Hero.shardManager.evolveCost - 1;
		Assert.False(Hero.shardManager.CanAffordEvolve());

		// Evolve is called directly, without the UI. The asserts after it show that nothing is
		// consumed, levelled or charged.
		Hero.shardManager.Evolve(shards[0], shards[1], shards[2]);
		Assert.Equal(3, Hero.shardManager.inventory.Count);
		Assert.Equal(1, shards[0].level);
		Assert.Equal(0, shards[0].currentXp);
		Assert.Equal(Hero.shardManager.evolveCost - 1, Hero.inventory.titanite);
		// The refused call is expected to log exactly one error.
		Assert.Single(errors);
	}

	// The evolver screen, paid for, with the master and three feeds picked and Evolve tapped.
	static void PickAndEvolve(Shard master, Shard[] feeds)
	{
		// Titanite is overwritten with exactly evolveCost, not added to it, so after a successful
		// evolve callers can expect zero.
		Hero.inventory.titanite = Hero.shardManager.evolveCost;
		var evolver = ModuleFactory.CreateModule<ShardEvolvingContentModule>(UIController.instance.uiRoot.gameObject);
		evolver.Show();
		EngineHost.Run(2);
		// Each socket is opened first and then filled with the given shard. The order is master,
		// then feeds one to three.
		PickForEvolve(evolver, "Sockets/MasterPanel/Master", master);
		PickForEvolve(evolver, "Sockets/Feed1Panel/Feed1", feeds[0]);
		PickForEvolve(evolver, "Sockets/Feed2Panel/Feed2", feeds[1]);
		PickForEvolve(evolver, "Sockets/Feed3Panel/Feed3", feeds[2]);
		Click(evolver, "Bottom/EvolveButton");
	}

	static void EvolveToTheCap()
	{
		Game.Boot();
		FeatureUnlockSystem.UnlockFeature("a1980405-4137-4fe6-8cfd-45dce117ce2e", true);
		FeatureUnlockSystem.UnlockFeature("9a27b00e-e07e-485e-9441-6d7653fd3abd", true);
		// The master is one level below the cap and every feed is at the cap, so the experience
		// fed in exceeds what the master can take.
		int cap = Shard.MaxLevel();
		var master = new Shard(Shard.Kind.Life, cap - 1);
		var feeds = new[] { new Shard(Shard.Kind.Life, cap), new Shard(Shard.Kind.Life, cap), new Shard(Shard.Kind.Life, cap) };
		Hero.shardManager.Add(master);
		foreach (var feed in feeds)
		{
			Hero.shardManager.Add(feed);
		}
		PickAndEvolve(master, feeds);
		// The popup's After label must already show the effect value at the cap before the evolve
		// is confirmed.
		Assert.Equal(master.GetEffectValueDisplay(cap), Label(Popup<ShardEvolvePopup>(), "Info/After"));
		Click(Popup<ShardEvolvePopup>(), "ConfirmButton");
		EngineHost.Run(200);

		Assert.Equal(cap, master.level);
		// The evolve stops at the cap with zero experience left over, rather than going past it.
		Assert.Equal(0, master.currentXp);
	}

	static void Ore()
	{
		Game.Boot();
		var errors = Errors();
		StartPlay();
		FeatureUnlockSystem.UnlockFeature("c3d98f34-4b41-471e-8547-e90415b07f0f", true);
		// The first small ore of a profile is free; this one is past it and costs a video.
		FeatureUnlockSystem.UnlockFeature("35126ce5-0f99-48cd-9a96-a9e1b04a2f31", true);
		// Using the feature marks the free offer as spent, so the small ore then costs a video.
		FeatureUnlockSystem.UseFeature("35126ce5-0f99-48cd-9a96-a9e1b04a2f31", true);
		var market = ModuleFactory.CreateModule<MinersMarketContentModule>(UIController.instance.uiRoot.gameObject);
		market.Show();
		EngineHost.Run(5);
		Assert.True(market.transform.Find("Small/TradeButton").GetComponent<Collider>().enabled);

		Click(market, "Small/TradeButton");
		EngineHost.Run(60);
		// One trade yields one shard. The ore starts recharging, which turns its button's collider
		// off.
		Assert.Single(Hero.shardManager.inventory);
		Assert.True(ShardData.dataSource.shardOre.IsRecharging());
		Assert.False(market.transform.Find("Small/TradeButton").GetComponent<Collider>().enabled);

		// The celebration shows the ore; a tap breaks it and reveals the shard.
		var ore = UnityEngine.Object.FindObjectOfType<Seltalio.Shards.ShardOre>();
		var controller = ore.GetComponentInParent<ShardOreController>();
		Assert.True(controller.shardOreClickable);
		UICamera.SimulateClick(ore.gameObject);
		// The clickable flag falls on the tap itself, before any frame has run.
		Assert.False(controller.shardOreClickable);
		EngineHost.Run(60);
		// The controller's colour switches to the colour of the shard that was added.
		Assert.Equal(Hero.shardManager.inventory[0].lightColor, controller.currentShardColor);
		var celebration = UnityEngine.Object.FindObjectOfType<CelebrationShardOreModule>();
		Click(celebration, "InputTrap");
		// The result of the wait is not checked here; the Null assert after it reports a timeout.
		EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() == null, 120);
		Assert.Null(UIController.instance.GetTopmostPopup());

		var medium = ShardData.dataSource.superiorShardOre;
		Hero.inventory.titanite = medium.titaniteCost;
		Hero.inventory.dragonScales = medium.dragonscaleCost;
		// Titanite and dragon scales are set to the exact cost and black iron to five more. Each
		// remainder (0, 0 and 5) therefore proves its own charge.
		Hero.inventory.blackIron = medium.blackironCost + 5;
		Click(market, "Medium/TradeButton");
		EngineHost.Run(5);
		Assert.Equal(2, Hero.shardManager.inventory.Count);
		Assert.Equal(0, Hero.inventory.titanite);
		Assert.Equal(0, Hero.inventory.dragonScales);
		Assert.Equal(5, Hero.inventory.blackIron);
		Assert.True(medium.IsRecharging());
		Assert.Empty(errors);
	}

	static void FreeOre()
	{
		// The first id is the same one PlayerScreenTest uses for its hero menu. The free offer's
		// feature is never used here, so the first small ore is still free.
		Screens.BootIntoExplore("a741d8b5-f50c-4e08-9767-6b8854052dcd", "c3d98f34-4b41-471e-8547-e90415b07f0f");
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		// The ShardCraft button on the hero screen opens the miners market.
		Click(UIController.instance.GetTopScreen(), "Buttons/ShardCraft");
		EngineHost.Run(10);
		var market = UnityEngine.Object.FindObjectOfType<MinersMarketContentModule>();
		Transform free = market.transform.Find("Small/TradeButton/Cost/Free");
		Assert.True(free.gameObject.activeInHierarchy);
		Assert.Equal("Free", free.GetComponent<UILabel>().text);
	}

	static void OreRefused()
	{
		Game.Boot();
		var errors = Errors();
		FeatureUnlockSystem.UnlockFeature("c3d98f34-4b41-471e-8547-e90415b07f0f", true);
		var medium = ShardData.dataSource.superiorShardOre;
		Hero.inventory.titanite = medium.titaniteCost;
		Hero.inventory.dragonScales = medium.dragonscaleCost;
		// Only black iron is short, by one, and that alone must block the trade.
		Hero.inventory.blackIron = medium.blackironCost - 1;
		var market = ModuleFactory.CreateModule<MinersMarketContentModule>(UIController.instance.uiRoot.gameObject);
		market.Show();
		EngineHost.Run(5);

		Click(market, "Medium/TradeButton");
		// The refusal shows the materials popup. No shard is added, nothing is charged and no
		// recharge starts.
		Assert.IsType<MaterialsNeededPopup>(UIController.instance.GetTopmostPopup());
		Assert.Empty(Hero.shardManager.inventory);
		Assert.Equal(medium.titaniteCost, Hero.inventory.titanite);
		Assert.Equal(medium.blackironCost - 1, Hero.inventory.blackIron);
		Assert.False(medium.IsRecharging());
		Assert.Empty(errors);
	}

	static void Potions()
	{
		Game.Boot();
		var errors = Errors();
		// The potion menu opens with its tutorial, which makes the first brew and its hurry free.
		FeatureUnlockSystem.UnlockFeature("27249130-9770-4b37-831e-02992a8725c6", true);
		FeatureUnlockSystem.UnlockFeature("e384c990-b7b5-44da-b1c6-ee00bec8892a", true);
		var potions = Hero.potionManager.potions;
		// A fresh profile has three potions: the first Empty, the second Locked and the third
		// Disabled.
		Assert.Equal(new[] { Potion.PotionState.Empty, Potion.PotionState.Locked, Potion.PotionState.Disabled }, potions.ConvertAll(p => p.state));
		Hero.inventory.titanite = 100;
		Hero.inventory.hardCurrency = 100;
		// Life is set to 10 so that the drink's heal shows as currentLife reaching maxLife.
		Hero.currentLife = 10;

		UIController.instance.CreatePotionPopup();
		EngineHost.Run(5);
		var popup = Popup<PotionPopup>();
		// Under the tutorial the first tap brews for free, so titanite stays at 100. The brew time
		// of over a minute means the next tap is a hurry and not a drink.
		UICamera.SimulateClick(PotionButton(popup, 0));
		Assert.Equal(Potion.PotionState.Brewing, potions[0].state);
		Assert.Equal(100, Hero.inventory.titanite);
		Assert.True(potions[0].GetRemainingBrewTime() > TimeSpan.FromMinutes(1));
		UICamera.SimulateClick(PotionButton(popup, 0));
		// The free hurry fills the potion right away, and the potion feature's highlight is
		// cleared.
		Assert.Equal(Potion.PotionState.Full, potions[0].state);
		Assert.False(FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a"));

		// A third tap on the full potion drinks it: the potion is Empty again and life is full.
		UICamera.SimulateClick(PotionButton(popup, 0));
		Assert.Equal(Potion.PotionState.Empty, potions[0].state);
		Assert.Equal(Hero.maxLife, Hero.currentLife);

		// Past the tutorial brewing costs titanite; hurrying costs a video or gold.
		int brewCost = potions[0].GetBrewCost();
		Assert.True(brewCost > 0);
		UICamera.SimulateClick(PotionButton(popup, 0));
		Assert.Equal(100 - brewCost, Hero.inventory.titanite);
		// When a hurry video is available the hurry costs no gold. Otherwise a gold confirmation
		// appears and its SpendButton pays GetHurryCost.
		int hurryGold = AdManager.AdAvailable(AdLocations.potionHurryVideo) ? 0 : potions[0].GetHurryCost();
		UICamera.SimulateClick(PotionButton(popup, 0));
		var gold = UIController.instance.GetTopmostPopup() as GoldConfirmationPopup;
		if (gold != null)
		{
			Click(gold, "SpendButton");
		}
		EngineHost.Run(5);
		Assert.Equal(Potion.PotionState.Full, potions[0].state);
		// The gold check covers both paths: 100 with a video, or 100 minus the hurry cost with
		// gold.
		Assert.Equal(100 - hurryGold, Hero.inventory.hardCurrency);

		int unlockCost = potions[1].GetUnlockCost();
		UICamera.SimulateClick(PotionButton(popup, 1));
		Click(Popup<UnlockPotionPopup>(), "UnlockButton");
		EngineHost.RunUntil(() => potions[1].state == Potion.PotionState.Full, 120);
		Assert.Equal(Potion.PotionState.Full, potions[1].state);
		// Unlocking the second potion fills it and moves the third one from Disabled to Locked.
		Assert.Equal(Potion.PotionState.Locked, potions[2].state);
		// Gold has paid for the hurry, if a video was not used, and then the unlock.
		Assert.Equal(100 - hurryGold - unlockCost, Hero.inventory.hardCurrency);

		// Both drinks count in the potions statistic.
		UICamera.SimulateClick(PotionButton(popup, 1));
		Assert.Equal(Potion.PotionState.Empty, potions[1].state);
		// Drinking the second potion makes two drinks in this run, the first counted earlier.
		Assert.Equal(2, StatisticsUtility.GetDataForNumberOfPotionsUsed());
		Assert.Empty(errors);
	}

	static void DrinkInCombat()
	{
		Duel.EnterWorld();
		var errors = Errors();
		// The potion menu and the drink in combat are new: the first brew is hurried for free.
		FeatureUnlockSystem.UnlockFeature("e384c990-b7b5-44da-b1c6-ee00bec8892a", true);
		FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.UsePotion, true);
		Potion potion = Hero.potionManager.potions[0];
		// Brew and Hurry are called directly, so the potion is full before the fight, with the
		// potion menu's tutorial unlocked.
		potion.Brew();
		potion.Hurry();
		Duel.MeetBlocker();
		// Life starts at 30 percent, so one blow from the blocker is expected to push it below a
		// fifth.
		Hero.currentLife = Hero.maxLife * 0.3f;
		int hits = 0;
		CombatManager.onHitPlayer += hit => hits++;

		// A blow taking the hero under a fifth of his life pauses the fight and points at the potion.
		Assert.True(EngineHost.RunUntil(() => hits > 0, 600));
		Assert.True(Hero.currentLife < Hero.maxLife / 5f);
		Assert.True(CombatManager.isPaused);
		// A further 120 frames pass while the fight stays paused, before the potion is tapped.
		EngineHost.Run(120);

		UICamera.SimulateClick(UIController.instance.GetTopScreen().transform.Find("PotionButton").gameObject);
		EngineHost.Run(5);
		Assert.Equal(Hero.maxLife, Hero.currentLife);
		Assert.Equal(Potion.PotionState.Empty, potion.state);
		Assert.False(CombatManager.isPaused);
		// Drinking during the fight marks the UsePotion feature as used and ends the pause.
		Assert.True(FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.UsePotion));
		Assert.Empty(errors);
	}

	static void PotionUnlockRefused()
	{
		Game.Boot();
		var errors = Errors();
		var potions = Hero.potionManager.potions;
		// Gold is one short of the unlock cost.
		Hero.inventory.hardCurrency = potions[1].GetUnlockCost() - 1;
		UIController.instance.CreatePotionPopup();
		EngineHost.Run(5);

		UICamera.SimulateClick(PotionButton(Popup<PotionPopup>(), 1));
		Click(Popup<UnlockPotionPopup>(), "UnlockButton");
		EngineHost.Run(90);
		// The refused unlock changes nothing: the second potion stays Locked, the third Disabled,
		// and the gold is untouched.
		Assert.Equal(Potion.PotionState.Locked, potions[1].state);
		Assert.Equal(Potion.PotionState.Disabled, potions[2].state);
		Assert.Equal(potions[1].GetUnlockCost() - 1, Hero.inventory.hardCurrency);
		Assert.Empty(errors);
	}

	// The saved game was left in the Inner Sanctum with the throne room open; the hero loots
	// experience and Arden's left leg, walks to Arden's throne and taps it.
	static void Relic()
	{
		var throne = EnterThroneRoom("Arden");
		var guardian = GuardianData.datasource.Find(throne.skeletonId);
		// The experience totals for levels 1 and 2 take the hero from level 1 to exactly 3 with
		// none left over. The relic reward puts the left leg into the inventory.
		LootAll(new MaterialReward(MaterialReward.MaterialType.Experience, Hero.GetTotalXp(1) + Hero.GetTotalXp(2)), new RelicReward(throne.skeletonId, Seltalio.data.Relic.Piece.LeftLeg));
		Assert.Equal(3, Hero.level);
		Assert.Equal(Seltalio.data.Relic.Piece.LeftLeg, Hero.inventory.relic.piece);
		Assert.Equal(1, GameController.world.level);

		WalkTo(throne);
		// Life is set to 5 so that the heal from placing the relic can be seen.
		Hero.currentLife = 5;
		TapThrone(throne);
		EngineHost.Run(30);
		Assert.Contains(Seltalio.data.Relic.Piece.LeftLeg, guardian.skeletonPieces);
		Assert.Equal(Hero.maxLife, Hero.currentLife);
		// Placing the relic lifts the world level from 1 to 3.
		Assert.Equal(3, GameController.world.level);
		throne.gameObject.SetActive(false);
		// The throne's object is disabled and enabled again before its skeleton parts are checked.
		// The check therefore covers what the throne shows when it is enabled.
		throne.gameObject.SetActive(true);
		Assert.True(throne.transform.Find("Skeleton/LeftLeg").gameObject.activeSelf);
		// Only the placed piece shows; the skull is still missing.
		Assert.False(throne.transform.Find("Skeleton/Skull").gameObject.activeSelf);

		bool continued = false;
		UIController.instance.PushScreen<RelicSummaryScreen>(new RelicSummaryScreen.Payload { guardianName = guardian.localizedName, collectedRelics = guardian.skeletonPieces.Count, totalRelics = 7, finishAction = () => continued = true });
		EngineHost.Run(30);
		var summary = UnityEngine.Object.FindObjectOfType<RelicSummaryScreen>();
		Assert.Equal(guardian.localizedName, Label(summary, "Name"));
		// The hero's in-game model is hidden while the summary screen is up. ContinueButton runs
		// the payload's finishAction, and 30 frames later the model is shown again.
		Assert.False(Hero.ingameModel.activeSelf);
		Click(summary, "ContinueButton");
		Assert.True(continued);
		EngineHost.Run(30);
		Assert.True(Hero.ingameModel.activeSelf);
	}

	// With the other guardian's relic, Arden's throne takes no tap (SkeletonRunToDissabler turns its
	// tap off); with Arden's skull a tap places it, and a second tap is refused with an error.
	static void RelicRefused()
	{
		var throne = EnterThroneRoom("Arden");
		var errors = Errors();
		var guardian = GuardianData.datasource.Find(throne.skeletonId);
		// The skull belongs to InnerSanctumRoom1_skeleton0, not to Arden.
		LootAll(new RelicReward(GuardianGUID.InnerSanctumRoom1_skeleton0, Seltalio.data.Relic.Piece.Skull));
		WalkTo(throne);
		TapThrone(throne);
		Assert.False(throne.transform.Find("TapTrigger").gameObject.activeSelf);
		Assert.Empty(guardian.skeletonPieces);
		// Neither guardian gains a piece from the refused tap.
		Assert.Empty(GuardianData.datasource.Find(GuardianGUID.InnerSanctumRoom1_skeleton0).skeletonPieces);
		Assert.Empty(errors);

		LootAll(new RelicReward(throne.skeletonId, Seltalio.data.Relic.Piece.Skull));
		// Once Arden's own skull is carried, the tap trigger turns back on within 150 frames.
		Assert.True(EngineHost.RunUntil(() => throne.transform.Find("TapTrigger").gameObject.activeSelf, 150));
		TapThrone(throne);
		TapThrone(throne);
		// The first tap places the skull. The second leaves the list unchanged and logs the single
		// error checked below.
		Assert.Equal(new List<Seltalio.data.Relic.Piece> { Seltalio.data.Relic.Piece.Skull }, guardian.skeletonPieces);
		Assert.Single(errors);
		Assert.Contains("Tried to add Skull twice", errors[0]);
	}

	// The game on this device is past the tutorial and was left in the Inner Sanctum, its throne room
	// open; returns the guardian's throne in the room.
	static SkeletonThroneController EnterThroneRoom(string guardianId)
	{
		Game.Boot();
		// Two feature ids are passed to ContinueIn along with the zone.
		Screens.ContinueIn(Zone.ZoneId.InnerSanctum, "49921ffa-88ea-45a5-b8e0-80054f568f11", "2f0cc2e3-7a89-4797-a3e8-773cae37e6a3");
		var guardian = GuardianData.datasource.Find(guardianId);
		// The room is the zone region whose id matches the guardian's roomRegionId. The cast to
		// SkeletonRoom throws if that region is of another type.
		var room = (SkeletonRoom)GameController.world.currentZone.regions.Find(region => region.regionId == guardian.roomRegionId);
		// List.Find returns null when no throne in the room has this guardian's id.
		return room.skeletonThroneControllers.Find(controller => controller.skeletonId == guardianId);
	}

	static void LootAll(params Reward[] rewards)
	{
		bool looted = false;
		// Every reward is wrapped as Major, Generic loot. The completion callback sets looted,
		// which TapThroughLoot waits on while tapping through the loot screens.
		Hero.lootManager.LootItems(new List<Loot>(Array.ConvertAll(rewards, reward => new Loot(reward, Loot.Importance.Major, Loot.Kind.Generic))), () => looted = true);
		Assert.True(Story.TapThroughLoot(() => looted));
	}

	// The hero runs up to the guardian's throne and stops a few steps short of it (there the tap that
	// stops him, at the screen's centre, falls on the floor, not on the throne).
	static void WalkTo(SkeletonThroneController throne)
	{
		// The target is three units forward of the guardian's player spawn position.
		Assert.True(Explore.RunTo(GuardianData.datasource.Find(throne.skeletonId).playerSpawnPosition + Vector3.forward * 3, 1, 1500));
	}

	static void TapThrone(SkeletonThroneController throne)
	{
		// The tap lands on the screen point half a unit above the throne's position. Sixty frames
		// follow so the tap can take effect.
		Explore.Tap(Explore.OnScreen(throne.transform.position + Vector3.up * 0.5f));
		EngineHost.Run(60);
	}

	static void Experience()
	{
		Game.Boot();
		var errors = Errors();
		int levelUps = 0;
		Hero.OnLevelUp += () => levelUps++;
		Hero.currentLife = 3;
		float life = Hero.maxLife;
		// The experience totals for levels 1 and 2, plus 7: two level-ups from level 1 leave
		// exactly 7 experience at level 3.
		int gained = Hero.GetTotalXp(1) + Hero.GetTotalXp(2) + 7;

		// This call passes no completion callback, and the asserts right after it read the new
		// level without running any frames.
		Hero.lootManager.LootItems(new List<Loot> { new Loot(new MaterialReward(MaterialReward.MaterialType.Experience, gained), Loot.Importance.Major, Loot.Kind.Generic) });
		Assert.Equal(3, Hero.level);
		Assert.Equal(2, levelUps);
		Assert.Equal(7, Hero.xp);
		// The new level is also written to the profile's data store.
		Assert.Equal(3, Hero.playerProfile.dataStore.GetValue<int>(DataKey.PlayerLevel));
		Assert.True(Hero.maxLife > life);
		// The level-up raises maxLife and fills life up to it from 3.
		Assert.Equal(Hero.maxLife, Hero.currentLife);

		// Gaining less than the rest of the level only adds to the experience.
		Hero.GainExperience(Hero.currentLevelTotalXp - 8);
		Assert.Equal(3, Hero.level);
		// 7 plus currentLevelTotalXp minus 8 is one short of the level total, so the hero stays at
		// level 3.
		Assert.Equal(Hero.currentLevelTotalXp - 1, Hero.xp);
		Assert.Empty(errors);
	}

	static void ExperienceWhileExploring()
	{
		Screens.BootIntoExplore();
		var errors = Errors();
		Transform hud = UIController.instance.GetTopScreen().transform;
		UILabel level = hud.Find("LifeBar/Level").GetComponent<UILabel>();
		int shown = 0;
		// The quick loot module reports the level it announces, and shown records it.
		UIController.instance.quickLootModule.onLevelUp += newLevel => shown = newLevel;

		// The experience for level 1 plus 5 makes the hero level 2 at once. The HUD level label,
		// however, still reads "1".
		Hero.lootManager.LootItems(new List<Loot> { new Loot(new MaterialReward(MaterialReward.MaterialType.Experience, Hero.GetTotalXp(1) + 5), Loot.Importance.Minor, Loot.Kind.Generic) });
		Assert.Equal(2, Hero.level);
		Assert.Equal("1", level.text);

		// The XP bar fills a tenth of the level a second; the level-up shows once it is full.
		Assert.True(EngineHost.RunUntil(() => shown == 2, 600));
		Assert.Equal("2", level.text);
		var announcement = hud.GetComponentInChildren<AnnouncementModule>();
		Assert.True(announcement.gameObject.activeSelf);
		Assert.Equal("levelup_emblem_text", announcement.transform.Find("Emblem/TopMessage").GetComponent<UISprite>().spriteName);
		// The level-up leaves an object with DestroyDelayed under the hero's in-game model.
		Assert.NotNull(Hero.ingameModel.GetComponentInChildren<DestroyDelayed>());
		EngineHost.Run(120);
		// Within 120 frames the announcement hides itself.
		Assert.False(announcement.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	// ---- helpers ----

	/// <summary>
	/// What starting play (Hero.Restore) does for the gear and the loot: the interface follows the
	/// hero's loot and the gear views attach. Both are no-ops when play has started already. The
	/// in-game model stays as the title screen left it (hidden).
	/// </summary>
	static GameObject StartPlay()
	{
		// The in-game model is captured before the attach calls, and it is returned so callers can
		// check what gets parented under it.
		GameObject hero = Hero.ingameModel;
		UIController.instance.AttachToHero();
		Hero.ingameController.AttachGearItems();
		EngineHost.Run(5);
		return hero;
	}

	/// <summary>
	/// Errors and exceptions logged from now on; missing English terms are left out (the lead adds
	/// them to the shared text table).
	/// </summary>
	static List<string> Errors()
	{
		var errors = new List<string>();
		// The handler is never removed, so the list keeps growing for the rest of the run. Only
		// Error and Exception messages are kept, each followed by its stack trace.
		Application.logMessageReceived += (message, stack, type) =>
		{
			if ((type == LogType.Error || type == LogType.Exception) && !message.StartsWith("Translation not found"))
			{
				errors.Add(message + "\n" + stack);
			}
		};
		return errors;
	}

	static void Click(Component root, string path)
	{
		Transform target = root.transform.Find(path);
		// A missing path fails with a message naming the path and the root, rather than a
		// NullReferenceException.
		Assert.True(target != null, path + " not found under " + root.name);
		UICamera.SimulateClick(target.gameObject);
		// Three frames follow every click, so simple reactions are in place before the next
		// assert.
		EngineHost.Run(3);
	}

	static T Popup<T>() where T : UIPopupI
	{
		// Assert.IsType fails if there is no popup or the wrong one, and returns the popup already
		// cast to T.
		return Assert.IsType<T>(UIController.instance.GetTopmostPopup());
	}

	static string Label(Component root, string path)
	{
		// No null checks are made: a wrong path or a missing UILabel throws.
		return root.transform.Find(path).GetComponent<UILabel>().text;
	}

	static GameObject PotionButton(PotionPopup popup, int index)
	{
		// The button is matched by the reference of the potion at the given index, not by its
		// position in the hierarchy. Its clickable part is the child named Button.
		var button = Array.Find(popup.GetComponentsInChildren<PotionButtonModule>(), b => b.potion == Hero.potionManager.potions[index]);
		return button.transform.Find("Button").gameObject;
	}

	static void PickForEvolve(ShardEvolvingContentModule evolver, string socket, Shard shard)
	{
		Click(evolver, socket);
		// The list entry is matched by shard reference, so the same shard is not picked for two
		// sockets.
		var entry = Array.Find(evolver.GetComponentsInChildren<ShardListModule>(), item => item.shard == shard);
		UICamera.SimulateClick(entry.gameObject);
		EngineHost.Run(3);
	}
}
