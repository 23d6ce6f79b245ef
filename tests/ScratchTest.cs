using System.Linq;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class ScratchTest
{
	[Fact]
	public void Scratch() { Isolated.Run(typeof(ScratchTest), nameof(Run)); }

	static void Run()
	{
		Game.Boot();
		var st = new GameObject("Stress Tester").AddComponent<StressTester>();
		st.testScenes = true;
		EngineHost.Run(2);
		System.Console.WriteLine("state " + st.state + " tested " + st.testedScenes);
		bool ok = EngineHost.RunUntil(() => st.state == StressTester.StressState.NOTHING, 900);
		System.Console.WriteLine("loaded " + ok + " scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " zone " + GameController.world.currentZone.zoneId);
	}
}
