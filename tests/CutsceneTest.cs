/*
 * Plays the game's cutscenes inside the running engine and checks the camera path, dialog, music
 * and the game state each hands back. Every fact passes a static scenario to Isolated.Run;
 * scenarios enter Explore, start cutscenes through GameCutscenes or zone loaders, and step frames
 * with EngineHost while reading Cutscene.lastCreatedCutscene and the top UI screen. EveryCutscene
 * builds its list by scanning the source tree for quoted Cutscenes/ paths, so its expected count
 * moves with the code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Cinematics;
using DorteVan;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class CutsceneTest
{
	const string FirstTower = "1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e";

	[Fact]
	public void TheTowerCutsceneMovesTheCameraByItsKeyFramesWithDialogAndReturnsToExplore()
	{
		Isolated.Run(typeof(CutsceneTest), nameof(TowerCompleted));
	}

	static void TowerCompleted()
	{
		Explore.Enter();
		// The tutorial is marked over before the cutscene is started.
		Hero.playerProfile.isTutorialOver = true;
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		int talks = 0;
		// Counts only NPC quest events; the cutscene must fire exactly one.
		QuestManager.OnQuestEventFire += args => { if (args is NPCQuestEventArgs) talks++; };
		bool ended = false;

		GameCutscenes.PlayTowerCompleted(FirstTower, () => ended = true);
		// The state switches to Cinematic as soon as the call returns.
		Assert.Equal(GameState.Cinematic, GameController.gameStateManager.currentState);

		// After the fade to black the camera follows the key frames: up the tower in the first
		// three seconds, the field of view narrowing from 50 to 40.
		Assert.True(EngineHost.RunUntil(() => Cutscene.lastCreatedCutscene != null && Cutscene.lastCreatedCutscene.GetPlayer().cutscene.currentTime > 1.5f, 300));
		Cutscene cutscene = Cutscene.lastCreatedCutscene.GetPlayer().cutscene;
		// The camera pose trails the cutscene clock by one step, so expected values use
		// currentTime minus timeStep.
		float time = cutscene.currentTime - cutscene.timeStep;
		// Height climbs 10 per second from 4: at 1.5 seconds it is 19, checked to two decimal
		// places.
		Assert.Equal(4f + 10f * time, GameCamera.gameObject.transform.position.y, 2);
		// The field of view drops by 10 over three seconds: at 1.5 seconds it is 45.
		Assert.Equal(50f - 10f / 3f * time, GameCamera.camera.fieldOfView, 2);
		Assert.NotNull(AudioPlayer.FindById("TowerMusic"));
		// A second request for the playing music that does not ask to play over it starts no copy.
		Assert.Null(AudioPlayer.Play(cutscene, "TowerMusic", "MUSIC_OUTERSANCTUM_0", false, 0.8f, 0f, 1f, false, 1, 1, true));
		// The true argument includes inactive sources; exactly one named TowerMusic may exist.
		Assert.Single(AudioPlayer.GetAudioPlayerParent().GetComponentsInChildren<AudioSource>(true), source => source.name == "TowerMusic");
		Assert.Equal(typeof(NpcDialogScreen), UIController.instance.GetTopScreenType());

		// The dope sheet's dialog events type the guide's lines, one section each.
		Assert.True(EngineHost.RunUntil(() => cutscene.currentTime > 2.9f, 100));
		Assert.Contains("The first tower stands again.", Story.DialogLabel().text);
		Assert.True(EngineHost.RunUntil(() => cutscene.currentTime > 5f, 100));
		Assert.Contains("Its light will guide the guardians", Story.DialogLabel().text);
		// The climb ends at height 34 after three seconds, then z moves back 10 per second: at 5
		// seconds z is -50.
		Assert.Equal(new Vector3(0, 34, -30 - 10 * (cutscene.currentTime - cutscene.timeStep - 3)), GameCamera.gameObject.transform.position);
		Assert.False(ended);

		Assert.True(EngineHost.RunUntil(() => ended, 100));
		EngineHost.Run(60);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		// No cutscene object may be left once the game is back in Explore.
		Assert.Null(Object.FindObjectOfType<CutsceneObject>());
		Assert.Null(AudioPlayer.FindById("TowerMusic"));
		// Exactly one NPC talk event across the whole cutscene.
		Assert.Equal(1, talks);
	}

	[Fact]
	public void TwoTapsOnTheDialogSkipTheCutscene()
	{
		Isolated.Run(typeof(CutsceneTest), nameof(Skip));
	}

	static void Skip()
	{
		Explore.Enter();
		Hero.playerProfile.isTutorialOver = true;
		bool ended = false;

		GameCutscenes.PlayTowerCompleted(FirstTower, () => ended = true);
		// Waits for the dialog screen and more than a second of cutscene before tapping.
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<NpcDialogScreen>() != null && Cutscene.lastCreatedCutscene.GetPlayer().cutscene.currentTime > 1f, 300));
		GameObject trap = Object.FindObjectOfType<NpcDialogScreen>().transform.Find("InputTrap").gameObject;

		// The first tap only shows the hint; a second one while it shows jumps to the end.
		UICamera.SimulateClick(trap);
		EngineHost.Run(1);
		Assert.False(ended);
		UICamera.SimulateClick(trap);
		// The second tap must end the cutscene within 15 frames.
		Assert.True(EngineHost.RunUntil(() => ended, 15));
		EngineHost.Run(2);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
	}

	[Fact]
	public void ZonesLoadedWithEveryFeatureUnlockedPlayTheirIntrosAndEndInExplore()
	{
		Isolated.Run(typeof(CutsceneTest), nameof(ZoneTour));
	}

	static void ZoneTour()
	{
		Explore.Enter();
		List<string> exceptions = Story.CollectExceptions();
		UIController.instance.CreatePopup<CheatPopup>();
		EngineHost.Run(1);
		((CheatPopup)UIController.instance.GetTopmostPopup()).UnlockAllGameFeatures();
		UIController.instance.CloseAllPopups();
		// Keeps cutscene names in the order they first appear, which the final assertion depends
		// on.
		var played = new List<string>();

		foreach (Zone.ZoneId zone in new[] { Zone.ZoneId.Forest1, Zone.ZoneId.Swamp1, Zone.ZoneId.OuterSanctum, Zone.ZoneId.InnerSanctum, Zone.ZoneId.Mountain1 })
		{
			// A level loader on a new GameObject sends the hero to each zone's default connector.
			LevelLoader loader = new GameObject("Gate").AddComponent<LevelLoader>();
			loader.levelName = Zone.GetZoneInternalName(zone);
			loader.destinationType = Hero.LevelStartPlacement.DEFAULT_ZONE_CONNECTOR;
			loader.Execute();
			// The zone's one-time intros start on arrival or as the hero stands near what they show.
			for (int frame = 0; frame < 450; frame++)
			{
				EngineHost.Run(1);
				CutsceneObject current = Cutscene.lastCreatedCutscene;
				// Records each cutscene name only once, however many frames it stays the latest.
				if (current != null && current.cutscene != null && !played.Contains(current.cutscene.name))
				{
					played.Add(current.cutscene.name);
				}
			}
			Assert.Equal(zone, GameController.world.currentZone.zoneId);
			Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
			Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
			// After 450 frames in the zone no cutscene may still be running.
			Assert.Null(Object.FindObjectOfType<CutsceneObject>());
		}
		// The forest's fly-in and the destroyed tower, the rebuilt tower's first part, the first lair.
		Assert.Equal(new[] { "Empty", "DestroyedTower", "TowerCompletion1_cutscene", "1stLairOpens" }, played);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void EveryCutsceneTheCodeNamesPlaysToItsEndAndGivesTheGameBack()
	{
		Isolated.Run(typeof(CutsceneTest), nameof(EveryCutscene));
	}

	static void EveryCutscene()
	{
		string root = AppContext.BaseDirectory;
		// Walks up parent folders from the test binaries to the one holding Game.sln.
		while (!File.Exists(Path.Combine(root, "Game.sln")))
		{
			root = Path.GetDirectoryName(root);
		}
		// The sorted set drops duplicate paths and fixes the order they are played in.
		var paths = new SortedSet<string>();
		foreach (string file in Directory.EnumerateFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories))
		{
			// Captures the text between quotes that starts with Cutscenes/.
			foreach (Match match in Regex.Matches(File.ReadAllText(file), "\"(Cutscenes/[^\"]+)\""))
			{
				paths.Add(match.Groups[1].Value);
			}
		}
		// The count must match exactly; adding or removing a quoted cutscene path in src changes
		// it.
		Assert.Equal(57, paths.Count);

		Explore.Enter();
		List<string> exceptions = Story.CollectExceptions();
		foreach (string path in paths)
		{
			bool ended = false;
			CutsceneObject co = GameCutscenes.PlayGenericCutscene(path, null, null, () => ended = true);
			Cutscene cutscene = co.GetPlayer().cutscene;
			// Every cutscene must last more than one second.
			Assert.True(cutscene.totalTime > 1f, path);
			// Done when the callback fires, or the cutscene has started and stopped playing
			// without it.
			Assert.True(EngineHost.RunUntil(() => ended || cutscene.currentTime > 0f && !cutscene.isPlaying, 600), path);
			if (!ended)
			{
				// The guide's talk and the nemesis duel hold for their callers; two taps skip them.
				GameObject trap = Object.FindObjectOfType<NpcDialogScreen>().transform.Find("InputTrap").gameObject;
				UICamera.SimulateClick(trap);
				EngineHost.Run(1);
				UICamera.SimulateClick(trap);
				Assert.True(EngineHost.RunUntil(() => ended, 30), path);
			}
			EngineHost.Run(10);
			// The message names the cutscene and every exception it raised.
			Assert.True(exceptions.Count == 0, path + ": " + string.Join("\n", exceptions));
			Assert.Null(Object.FindObjectOfType<CutsceneObject>());
			// Only in-game cutscenes must leave the game in Explore with the explore screen on
			// top.
			if (cutscene.type == CutsceneType.INGAME)
			{
				Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
				Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
			}
			else
			{
				// The duel's cuts leave the state to the nemesis fight that plays them.
				GameController.gameStateManager.TryExplore();
				EngineHost.Run(2);
			}
		}
	}
}
