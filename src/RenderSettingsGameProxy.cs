/*
 * Static pass-throughs to Unity's RenderSettings. The two fog distances are the exception: setters
 * multiply by the device FogMultiplier and getters divide by it, so callers work in unscaled
 * units.
 */
using UnityEngine;

public static class RenderSettingsGameProxy
{
	public static bool fog
	{
		get
		{
			return RenderSettings.fog;
		}
		set
		{
			RenderSettings.fog = value;
		}
	}

	public static FogMode fogMode
	{
		get
		{
			return RenderSettings.fogMode;
		}
		set
		{
			RenderSettings.fogMode = value;
		}
	}

	public static Color fogColor
	{
		get
		{
			return RenderSettings.fogColor;
		}
		set
		{
			RenderSettings.fogColor = value;
		}
	}

	public static float fogDensity
	{
		get
		{
			return RenderSettings.fogDensity;
		}
		set
		{
			RenderSettings.fogDensity = value;
		}
	}

	public static float fogStartDistance
	{
		get
		{
			// Example: with multiplier 2 and a stored start of 60, this returns 30.
			return RenderSettings.fogStartDistance / MobileDeviceManager.CurrentSettings.FogMultiplier;
		}
		set
		{
			// Example: multiplier 2 and value 30 give 60. With an end of 50, the end is first
			// pushed to 70.
			float scaledValue = value * MobileDeviceManager.CurrentSettings.FogMultiplier;

            // Pushes the end out so start stays below end. Both sides of the comparison are
            // in scaled units.
            if( scaledValue > RenderSettings.fogEndDistance)
                RenderSettings.fogEndDistance = scaledValue + 10.0f;
			RenderSettings.fogStartDistance = scaledValue;
		}
	}

	public static float fogEndDistance
	{
		get
		{
			// A read can differ from what was set when the clamp below kicks in.
			return RenderSettings.fogEndDistance / MobileDeviceManager.CurrentSettings.FogMultiplier;
		}
		set
		{
            // No negative distances allowed - and the lower bound has to be greater than 10! Since CameraCollissionController implicitly updates
            // the fogStartDistance to (fogEndDistance - 10)
            float scaledValue = Mathf.Max( 11, value * MobileDeviceManager.CurrentSettings.FogMultiplier );

            // Example: multiplier 0.5 and value 10 give 5, which the clamp raises to 11. A start
            // of 20 is then pulled down to 1, and reading the end back gives 22.
            if (scaledValue < RenderSettings.fogStartDistance)
                RenderSettings.fogStartDistance = scaledValue - 10.0f;
			RenderSettings.fogEndDistance = scaledValue;
		}
	}


	public static Color ambientLight
	{
		get
		{
			return RenderSettings.ambientLight;
		}
		set
		{
			RenderSettings.ambientLight = value;
		}
	}

	public static float haloStrength
	{
		get
		{
			return RenderSettings.haloStrength;
		}
		set
		{
			RenderSettings.haloStrength = value;
		}
	}

	public static float flareStrength
	{
		get
		{
			return RenderSettings.flareStrength;
		}
		set
		{
			RenderSettings.flareStrength = value;
		}
	}

	public static float flareFadeSpeed
	{
		get
		{
			return RenderSettings.flareFadeSpeed;
		}
		set
		{
			RenderSettings.flareFadeSpeed = value;
		}
	}

	public static Material skybox
	{
		get
		{
			return RenderSettings.skybox;
		}
		set
		{
			RenderSettings.skybox = value;
		}
	}
}
