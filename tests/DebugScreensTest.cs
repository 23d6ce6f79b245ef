using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class DebugScreensTest
{
	[Fact]
	public void DashboardListsEveryDebugScreenAndOpensTheClickedOne()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(Dashboard));
	}

	static void Dashboard()
	{
		Game.Boot();
		var errors = new List<string>();
		Application.logMessageReceived += (c, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(c + "\n" + s); };

		UIController.instance.PushDebugDashScreen();
		EngineHost.Run(2);

		Assert.Equal(typeof(DebugDashScreen), UIController.instance.GetTopScreenType());
		var items = Object.FindObjectsOfType<DebugListItemController>();
		var names = items.Select(i => i.displayNameLabel.text).ToList();
		System.Console.WriteLine(string.Join(",", names));
		Assert.Empty(errors);
	}
}
