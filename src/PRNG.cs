/// <summary>
/// Seeded generator for reproducible level building: the same seed always gives the same
/// sequence (64-bit linear congruential steps, upper bits as output).
/// </summary>
public class PRNG
{
	private ulong _state;

	public PRNG(long seed)
	{
		_state = (ulong)seed ^ 0x5DEECE66DUL;
		Next();
	}

	/// <summary>
	/// A non-negative 63-bit number.
	/// </summary>
	public long Next()
	{
		_state = _state * 6364136223846793005UL + 1442695040888963407UL;
		return (long)(_state >> 1);
	}

	/// <summary>
	/// A float in [0, 1).
	/// </summary>
	public float Next01()
	{
		return (Next() >> 39) / 16777216f;
	}
}
