using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public static class LightTools 
{
	//
	// light probes
	//
	public static Texture2D ReadFromLightProbes(Vector3 center, Vector3 scale, int textureSize)
	{
        return null;
	}
	
	private static Color GetSH(float[] coefficients)
	{
		Color color = Color.black;

        for (int i = 0; i < 9; i++)
		{
			Color c = Color.black;
			c.r = coefficients[i * 3];
			c.g = coefficients[i * 3 + 1];
			c.b = coefficients[i * 3 + 2];
			color += c / 2.956793f; 
		}

        return color;
	}
}
