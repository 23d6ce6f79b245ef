using Seltalio.Common.Extensions;
using DorteVan;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTest
{
	[Fact]
	public void ALevelLoaderTakesTheHeroToTheStartPointOfAnotherZone()
	{
		Isolated.Run(typeof(SceneTest), nameof(LoadZone));
	}

	static void LoadZone()
	{
		Game.Boot();
		Assert.Equal("OuterSanctum", SceneManager.GetActiveScene().name);
		int levelsStarted = 0;
		SceneLoader.onLevelStarted += () => levelsStarted++;

		LevelLoader loader = new GameObject("SwampGate").AddComponent<LevelLoader>();
		loader.levelName = "SwampZone01";
		loader.destinationType = Hero.LevelStartPlacement.DEFAULT_ZONE_CONNECTOR;
		loader.Execute();
		EngineHost.Run(1);

		// The loading screen covers the change with the zone's art and name.
		Assert.Equal(typeof(LoadingScreen), UIController.instance.GetTopScreenType());
		Transform loadingScreen = GameObject.Find("_LoadingScreen").transform;
		Assert.Equal("loading_swamp", loadingScreen.Find("Zone Loading Group/Background").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal(StringDB.Translate(StringKeys.UI.LoadingScreen_Travel).Populate(Strings.World.ZONE_NAME_SWAMP),
			loadingScreen.Find("Zone Loading Group/Title").GetComponent<UILabel>().text);

		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState == SceneLoader.State.IDLE, 120));

		Assert.Equal("SwampZone01", SceneManager.GetActiveScene().name);
		Assert.Equal(Zone.ZoneId.Swamp1, GameController.world.currentZone.zoneId);
		Assert.Equal(new Vector3(-42f, 2.1f, 88f), Hero.ingameModel.transform.position);
		Assert.Equal(1, levelsStarted);
		Assert.Equal(typeof(FrontScreen), UIController.instance.GetTopScreenType());
		Assert.Null(GameObject.Find("SwampGate"));
	}
}
