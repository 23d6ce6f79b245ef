using Seltalio.data;
using Seltalio.UI;
using Xunit;

public class BootTest
{
	[Fact]
	public void StartUpBootsIntoTheMenuWithTheFrontScreenAndAHeroProfile()
	{
		Game.Boot();

		Assert.Equal(GameState.Menu, Game.stateAfterBoot);
		Assert.Equal(typeof(FrontScreen), Game.screenAfterBoot);
		Assert.NotNull(Hero.playerProfile);
		Assert.Equal(1, Hero.level);
	}
}
