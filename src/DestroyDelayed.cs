/// <summary>
/// Destroys its GameObject timeToDestroy seconds of game time after the component starts.
/// </summary>
public class DestroyDelayed : DestroyAfterTime
{
	public float timeToDestroy
	{
		get { return lifetime; }
		set { lifetime = value; }
	}
}
