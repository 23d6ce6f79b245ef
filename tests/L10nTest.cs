using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class L10nTest
{
	[Fact]
	public void LabelsShowTheirTermsInTheCurrentLanguage()
	{
		Isolated.Run(typeof(L10nTest), nameof(Labels));
	}

	[Fact]
	public void AnUnknownTermShowsItsKeyAndIsReported()
	{
		Isolated.Run(typeof(L10nTest), nameof(UnknownTerm));
	}

	static void Labels()
	{
		Game.Boot();
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("BeginButton") != null, 200));
		UILabel begin = GameObject.Find("BeginButton/Label").GetComponent<UILabel>();
		UILabel facebook = GameObject.Find("FacebookButton/Label").GetComponent<UILabel>();

		Assert.Equal("English", StringDB.currentLanguage.name);
		Assert.Equal("Tap to play", begin.text);
		Assert.Equal("Log on", facebook.text);
		Assert.Equal("Swamp", StringDB.Translate(StringKeys.World.ZONE_NAME_SWAMP, 2));

		// A language change relabels every localized label from its term.
		begin.GetComponent<Localize>().termKey = StringKeys.UI.SettingsPopup_LogOff;
		StringDB.SetCurrentLanguageCode(StringDB.DEFAULT_LANGUAGE_CODE);
		Assert.Equal("Log off", begin.text);
	}

	static void UnknownTerm()
	{
		Game.Boot();
		List<string> errors = new List<string>();
		Application.logMessageReceived += (message, stack, type) =>
		{
			if (type == LogType.Error)
			{
				errors.Add(message);
			}
		};

		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		StringDB.SetText(label, StringDB.Translate("Missing_Term"));

		Assert.Equal("Missing_Term", label.text);
		Assert.Contains(errors, e => e.Contains("Missing_Term"));
	}

	[Fact]
	public void EveryKeyOfTheKeyTablesThePrefabsAndTheLoadedQuestsHasAnEnglishTerm()
	{
		Isolated.Run(typeof(L10nTest), nameof(EveryTerm));
	}

	[Fact]
	public void TheHeroScreenGreetsInASentenceAndItsXpBarReadsTheLevelAndTheXp()
	{
		Isolated.Run(typeof(L10nTest), nameof(HeroScreen));
	}

	[Fact]
	public void TutorialHintsReadAsSentences()
	{
		Isolated.Run(typeof(L10nTest), nameof(TutorialHints));
	}

	[Fact]
	public void TheDailyDemonsNotificationAndPopupNameItsTribeOnce()
	{
		Isolated.Run(typeof(L10nTest), nameof(DailyDemon));
	}

	// Story text (quest titles and flavour, the objectives' own lines, bridge texts, boss names)
	// is named by the quest and enemy data only; the loaded quests below check it.
	static bool IsStory(Type table, string key)
	{
		return table.Name == "MainQuestCustom" || table.Name == "MainQuestBridge" || table.Name == "UniqueDemons"
			|| (table.Name == "MainQuest" && (key.StartsWith("Title") || key.StartsWith("Flavor")));
	}

	static IEnumerable<Type> Tables(Type root)
	{
		yield return root;
		foreach (Type nested in root.GetNestedTypes())
		{
			yield return nested;
		}
	}

	static void EveryTerm()
	{
		Game.Boot();
		Language english = StringDB.currentLanguage;
		List<string> missing = Screens.ErrorsFrom("Translation not found");

		// The key tables: StringKeys gives each key; the Strings accessors the code reads look
		// theirs up again, and a missing one logs.
		foreach (Type table in Tables(typeof(StringKeys)))
		{
			foreach (PropertyInfo property in table.GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				string key = (string) property.GetValue(null);
				if (!IsStory(table, key) && english.GetTerm(key) == null)
				{
					missing.Add(table.Name + "." + key);
				}
			}
		}
		foreach (Type table in Tables(typeof(Strings)))
		{
			foreach (PropertyInfo property in table.GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				if (!IsStory(table, property.Name))
				{
					property.GetValue(null);
				}
			}
		}

		// The labels the prefabs localize.
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*.json", SearchOption.AllDirectories))
		{
			foreach (Match match in Regex.Matches(File.ReadAllText(file), "\"_termKey\":\\s*\"([^\"]+)\""))
			{
				if (english.GetTerm(match.Groups[1].Value) == null)
				{
					missing.Add(Path.GetFileName(file) + ": " + match.Groups[1].Value);
				}
			}
		}

		// Every quest, tutorial and mission the game loads, with its objectives' titles as the
		// journal and the notifications show them.
		List<Quest> quests = new List<Quest>(QuestData.mainQuests);
		quests.AddRange(TutorialManager.tutorials);
		quests.AddRange(MissionData.easyMissions.Concat(MissionData.hardMissions).Concat(MissionData.epicMissions));
		Assert.NotEmpty(MissionData.easyMissions);
		foreach (Quest quest in quests)
		{
			MainQuest mainQuest = quest as MainQuest;
			if (mainQuest != null)
			{
				Assert.NotEmpty(mainQuest.title + mainQuest.flavorText);
			}
			foreach (QuestObjectiveAbs objective in quest.questObjectives)
			{
				objective.objectivePresentation.GetProgressNotificationText();
				MainQuestObjectivePresentation presentation = objective.objectivePresentation as MainQuestObjectivePresentation;
				if (presentation != null && !string.IsNullOrEmpty(presentation.bridgeTextKey))
				{
					StringDB.Translate(presentation.bridgeTextKey);
				}
			}
		}
		Assert.True(missing.Count == 0, string.Join("\n", missing));
	}

	static void HeroScreen()
	{
		// The hero screen is opened for the first time since the hero can be tapped for stats.
		Screens.BootIntoExplore("a741d8b5-f50c-4e08-9767-6b8854052dcd", "f8254d95-cb56-450c-b970-0625e074f8ce");
		List<string> missing = Screens.ErrorsFrom("Translation not found");
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(60);
		TutorialMessageModule message = UnityEngine.Object.FindObjectOfType<TutorialMessageModule>();
		string[] texts = message.GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
		Assert.Contains("Your hero", texts);
		Assert.Contains("Tap your hero to see the stats.", texts);

		PlayerScreen screen = (PlayerScreen) UIController.instance.GetTopScreen();
		UICamera.SimulateClick(screen.transform.Find("HeroContainer").gameObject);
		EngineHost.Run(20);
		Transform bar = screen.transform.Find("Focus/XpBar");
		Assert.Equal("Level " + Hero.level, bar.Find("Level").GetComponent<UILabel>().text);
		Assert.Equal(Hero.xp + " / " + Hero.currentLevelTotalXp + " XP", bar.Find("Xp").GetComponent<UILabel>().text);
		Assert.Empty(missing);
	}

	static void TutorialHints()
	{
		// A new game is in the tutorial; the guide's hints of its steps show as the game comes to them.
		Game.Boot();
		List<string> missing = Screens.ErrorsFrom("Translation not found");
		Assert.False(Hero.playerProfile.isTutorialOver);
		Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.Running;
		TutorialManager.ShowTutorialMesages();
		EngineHost.Run(10);
		Assert.Equal(new[] { "Run", "Tap to run, drag to steer and tap again to stop." }, HintTexts());

		Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.FindTheKeys;
		TutorialManager.ShowTutorialMesages();
		EngineHost.Run(10);
		Assert.Equal(new[] { "Find the relic keys", "Keys found: 0/3" }, HintTexts());
		Assert.Empty(missing);
	}

	static string[] HintTexts()
	{
		TutorialMessageModule message = UnityEngine.Object.FindObjectOfType<TutorialMessageModule>();
		return message.GetComponentsInChildren<UILabel>().Select(label => label.text).Where(text => !string.IsNullOrEmpty(text)).ToArray();
	}

	// The time server answers the time given to the request the action makes: frames run until the
	// game has its reply, for up to 30 real seconds; true when it was a success.
	static bool Served(DateTime time, Action action)
	{
		using (LocalWeb web = new LocalWeb())
		{
			web.Answer("/api/v1/time/utcnow", "\"" + time.ToString("s") + "\"");
			Seltalio.Common.Config.webBaseAddress = web.address;
			bool? successful = null;
			Action<bool, DailyQuestServer.ServerReply> replied = (ok, reply) => successful = ok;
			DailyQuestServer.serverReplied += replied;
			action();
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (successful == null && clock.Elapsed.TotalSeconds < 30)
			{
				EngineHost.Run(1);
				Thread.Sleep(5);
			}
			DailyQuestServer.serverReplied -= replied;
			return successful == true;
		}
	}

	static void DailyDemon()
	{
		// Past the tutorial in the mountains, where no demon comes to fight meanwhile.
		Explore.Enter();
		List<string> missing = Screens.ErrorsFrom("Translation not found");

		// The time server answers today, as the arena opens (today counts as won), then tomorrow.
		DailyQuestManager daily = Hero.questManager.dailyQuestManager;
		DateTime today = DateTime.UtcNow.Date.AddHours(12);
		Assert.True(Served(today, () =>
		{
			FeatureUnlockSystem.UnlockFeature("ba8819da-c9cf-40da-98e9-cda921ddff04");
			FeatureUnlockSystem.UnlockFeature("22bcfff7-6110-4a69-9fa3-205ba2a8aaa4");
		}));
		Assert.Equal(DailyQuestManager.State.Cooldown, daily.currentState);
		Assert.True(Served(today.AddDays(1), daily.Sync));
		Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);

		string demon = daily.enemyTribe + " Wanderer";
		// The daily demon's notification follows the journal's announcement.
		IconTextNotification notification = null;
		Assert.True(EngineHost.RunUntil(() => (notification = UnityEngine.Object.FindObjectOfType<IconTextNotification>()) != null, 300));
		Assert.Contains("Defeat the " + demon + " in the Outer Sanctum", notification.GetComponentsInChildren<UILabel>().Select(label => label.text));
		UICamera.SimulateClick(notification.transform.Find("Background").gameObject);
		EngineHost.Run(10);
		DailyQuestPanelReferences panel = UnityEngine.Object.FindObjectOfType<DailyQuestPanelReferences>();
		Assert.Equal("Defeat the " + demon, panel.objective.text);
		Assert.Empty(missing);
	}
}
