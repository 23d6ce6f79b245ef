/*
 * Boots through Game.Boot and checks that the game lands in the menu state with FrontScreen on top
 * and a level-1 hero profile.
 */
using Seltalio.data;
using Seltalio.UI;
using Xunit;

public class BootTest
{
	[Fact]
	public void StartUpBootsIntoTheMenuWithTheFrontScreenAndAHeroProfile()
	{
		Isolated.Run(typeof(BootTest), nameof(Boot));
	}

	static void Boot()
	{
		Game.Boot();

		Assert.Equal(GameState.Menu, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(FrontScreen), UIController.instance.GetTopScreenType());
		Assert.NotNull(Hero.playerProfile);
		Assert.Equal(1, Hero.level);
	}
}
