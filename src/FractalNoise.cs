using UnityEngine;

/// <summary>
/// Fractal noise made of octaves of Perlin noise: each octave is lacunarity times finer than the
/// one before and weighted by lacunarity^(-octave * H), so a larger H gives smoother noise.
/// </summary>
public class FractalNoise
{
	private readonly float _lacunarity;
	private readonly float _octaves;
	private readonly float[] _exponents;

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		_lacunarity = lacunarity;
		_octaves = octaves;
		_exponents = new float[(int)octaves + 1];
		float frequency = 1f;
		for (int i = 0; i < _exponents.Length; i++)
		{
			_exponents[i] = Mathf.Pow(frequency, -h);
			frequency *= lacunarity;
		}
	}

	/// <summary>
	/// Hybrid multifractal: each octave adds its signal (noise plus offset) scaled by how strong
	/// the octaves before it were, so rough detail gathers where the coarse noise is high and
	/// low areas stay smooth. A fractional octave count adds that part of one more octave.
	/// </summary>
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * _exponents[0];
		float weight = result;
		x *= _lacunarity;
		y *= _lacunarity;

		int octave = 1;
		for (; octave < (int)_octaves; octave++)
		{
			if (weight > 1f)
			{
				weight = 1f;
			}
			float signal = (Noise(x, y) + offset) * _exponents[octave];
			result += weight * signal;
			weight *= signal;
			x *= _lacunarity;
			y *= _lacunarity;
		}

		float remainder = _octaves - (int)_octaves;
		if (remainder > 0f && octave < _exponents.Length)
		{
			result += remainder * Noise(x, y) * _exponents[octave];
		}
		return result;
	}

	/// <summary>
	/// Perlin noise moved to the range -1 to 1.
	/// </summary>
	private static float Noise(float x, float y)
	{
		return Mathf.PerlinNoise(x, y) * 2f - 1f;
	}
}
