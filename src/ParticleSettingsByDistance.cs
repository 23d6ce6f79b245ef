/*
 * Blends the settings of one or more particle systems between a near and a far snapshot according
 * to view distance. ParticleSettingsParams stores ten ParticleSystem values and can interpolate
 * between two such snapshots into a live system. ParticleSettingsByDistance subscribes to
 * UpdateByDistanceMgr on Start and turns each distance it receives into a 0..1 factor against
 * maxRange. It applies that blend to every non-null system, and its context menu actions capture
 * the near and far snapshots from the first system.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSettingsParams
{
    public float emissionRate = 0f;
    public float gravityModifier = 0f;
    public int maxParticles = 0;
    public float playbackSpeed = 0f;
    public Color startColor = Color.white;
    public float startDelay = 0f;
    public float startLifetime = 0f;
    public float startRotation = 0f;
    public float startSize = 0f;
    public float startSpeed = 0f;

    /// <summary>
    /// Each field is a linear blend: mu 0 gives pa and mu 1 gives pb. maxParticles casts the
    /// difference to int, which truncates toward zero: from 100 to 50 at mu 0.33 the step is -16.5,
    /// so the result is 84 particles.
    /// </summary>
    public static void LerpParticleSettings(ParticleSettingsParams pa, ParticleSettingsParams pb, ParticleSystem system, float mu)
    {
        system.emissionRate = pa.emissionRate + (pb.emissionRate - pa.emissionRate) * mu;
        system.gravityModifier = pa.gravityModifier + (pb.gravityModifier - pa.gravityModifier) * mu;
        system.maxParticles = pa.maxParticles + (int)((pb.maxParticles - pa.maxParticles) * mu);
        system.playbackSpeed = pa.playbackSpeed + (pb.playbackSpeed - pa.playbackSpeed) * mu;
        system.startColor = Color.Lerp(pa.startColor, pb.startColor, mu);
        system.startDelay = pa.startDelay + (pb.startDelay - pa.startDelay) * mu;
        system.startLifetime = pa.startLifetime + (pb.startLifetime - pa.startLifetime) * mu;
        system.startRotation = pa.startRotation + (pb.startRotation - pa.startRotation) * mu;
        system.startSize = pa.startSize + (pb.startSize - pa.startSize) * mu;
        system.startSpeed = pa.startSpeed + (pb.startSpeed - pa.startSpeed) * mu;
    }

    /// <summary>
    /// Snapshots the current values of a live system so they can later serve as the near or far
    /// endpoint.
    /// </summary>
    public void CopyFromParticleSystem(ParticleSystem particleSystem)
    {
        this.emissionRate = particleSystem.emissionRate;
        this.gravityModifier = particleSystem.gravityModifier;
        this.maxParticles = particleSystem.maxParticles;
        this.playbackSpeed = particleSystem.playbackSpeed;
        this.startColor = particleSystem.startColor;
        this.startDelay = particleSystem.startDelay;
        this.startLifetime = particleSystem.startLifetime;
        this.startRotation = particleSystem.startRotation;
        this.startSize = particleSystem.startSize;
        this.startSpeed = particleSystem.startSpeed;
    }
}
/// <summary>
/// Runs in edit mode as well, so Start and OnDestroy subscribe and unsubscribe outside play mode
/// too.
/// </summary>
[ExecuteInEditMode]
public class ParticleSettingsByDistance : MonoBehaviour
{
    public ParticleSystem[] particleSystem;
    public float maxRange = 50f;
    /// <summary>
    /// Near (_pa) and far (_pb) snapshots; both must be set before a distance update arrives, since
    /// the blend reads every field of each.
    /// </summary>
    public ParticleSettingsParams _pa;
    public ParticleSettingsParams _pb;

    void Start()
    {
        // Without the manager nothing delivers distances, so the component turns itself off.
        if (!UpdateByDistanceMgr.Exists)
        {
            enabled = false;
            return;
        }
        UpdateByDistanceMgr.instance.Subscribe(this, maxRange, false, false, 0f);
    }
    void OnDestroy()
    {
        if (UpdateByDistanceMgr.Exists)
        {
            UpdateByDistanceMgr.instance.UnSubscribe(this);
        }
    }
    public void OnDistanceUpdate(float viewDistance)
    {
        if (particleSystem != null && particleSystem.Length > 0)
        {
            // mu is the distance as a fraction of |maxRange|, clamped to 0..1; a range below
            // Mathf.Epsilon becomes 0.1 to avoid dividing by zero. With maxRange 50, a distance of
            // 20 gives mu 0.4, and any distance from 50 up gives the far settings.
            float absMaxRange = maxRange >= 0 ? maxRange : -maxRange;
            absMaxRange = absMaxRange >= Mathf.Epsilon ? absMaxRange : 0.1f;
            float mu = viewDistance / absMaxRange;
            mu = mu <= 1.0f ? mu : 1.0f;
            mu = mu >= 0f ? mu : 0f;

            for (int i = 0; i < particleSystem.Length; i++)
            {
                if (particleSystem[i] != null)
                {
                    ParticleSettingsParams.LerpParticleSettings(_pa, _pb, particleSystem[i], mu);
                }
            }
        }
    }
    [ContextMenu("Register Near Settings")]
    void RegisterNearSettings()
    {
        if (particleSystem == null || particleSystem.Length == 0)
        {
            Log.Error("ParticleSettingsByDistance: ParticleSystem not set!");
            return;
        }
        _pa = new ParticleSettingsParams();
        // Captures from the first system only; the same snapshot is later applied to every system
        // in the array.
        _pa.CopyFromParticleSystem(particleSystem[0]);
    }
    [ContextMenu("Register Far Settings")]
    void RegisterFarSettings()
    {
        if (particleSystem == null || particleSystem.Length == 0)
        {
            Log.Error("ParticleSettingsByDistance: ParticleSystem not set!");
            return;
        }
        _pb = new ParticleSettingsParams();
        _pb.CopyFromParticleSystem(particleSystem[0]);
    }
}
