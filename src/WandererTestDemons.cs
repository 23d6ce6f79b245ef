/// <summary>
/// The test demon spawner of the wanderer combat test scene.
/// </summary>
public class WandererTestDemons : TestDemons
{
}
