using System.Collections.Generic;
using Seltalio.data.strings;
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
}
