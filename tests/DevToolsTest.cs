using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class DevToolsTest
{
	static List<string> CollectErrors()
	{
		var errors = new List<string>();
		Application.logMessageReceived += (c, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(c + "\n" + s); };
		return errors;
	}

	[Fact]
	public void CheatKeysSaveAndRestoreTheHeroPlaceAndLevelUpTheSword()
	{
		Isolated.Run(typeof(DevToolsTest), nameof(CheatKeys));
	}

	static void CheatKeys()
	{
		Game.Boot();
		var errors = CollectErrors();
		// The combat test scene carries these on one object.
		var tools = new GameObject("DebugTools");
		tools.AddComponent<DebugTools>();
		EngineHost.Run(1);

		Transform hero = Hero.ingameModel.transform;
		hero.position = new Vector3(10, 2, -4);
		int sword = Hero.sword.level;
		Input.FeedKey(KeyCode.Tab, true);
		Input.FeedKeyTap(KeyCode.U);
		EngineHost.Run(2);
		hero.position = Vector3.zero;
		Input.FeedKeyTap(KeyCode.Y);
		EngineHost.Run(2);
		Input.FeedKeyTap(KeyCode.T);
		EngineHost.Run(2);
		Input.FeedKey(KeyCode.Tab, false);

		Assert.Equal(new Vector3(10, 2, -4), hero.position);
		Assert.Equal(sword + 1, Hero.sword.level);

		Assert.Empty(errors);
	}
}
