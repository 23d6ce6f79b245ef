/*
 * Presents a sword model in the UI. Update turns its anchor while rotation is on. Coroutines drive
 * the shader's "_SliceAmount" between 0 and 1 for a dissolve effect, alongside a particle system.
 * Awake caches the anchor and the renderer's material. Start stops the particles and scales the
 * light ranges to the UI root, leaving the lights with no culling layers until SetLightCullingMask
 * is called.
 */
using System.Collections;
using System.Collections.Generic;
using Seltalio.Common;
using UnityEngine;

namespace Seltalio.UI
{
public class UIGearModule : UIModule
{
    public GameObject gearModelAnchor;

    [SerializeField]
    private ParticleSystem swordParticleSystem;
    [SerializeField]
    private List<Light> swordLights;

    private Transform _cachedTransform;
    private bool _startRotating;

    public bool playDisolveAnimForward;

    /// <summary>
    /// Update negates this value, so the default spins the model +90° per second around Y.
    /// </summary>
    public Vector3 rotationPerSecond = new Vector3(0, -90, 0);
    public float disolveDuration = 3;

    public float resetRotationLerpDuration = 1;
    private Vector3 _startResetRotation = Vector3.zero;
    private Vector3 _initialSwordRotation = new Vector3(0, 0, 0);

    private float _disolvePercentage;

    [SerializeField] Renderer swordMeshRenderer;
    private Material _swordMaterial;

    void Awake()
    {
        _cachedTransform = gearModelAnchor.transform;
        // Renderer.material gives this renderer its own material instance, so slice changes affect
        // only this sword.
        _swordMaterial = swordMeshRenderer.material;
    }

    void Start()
    {
        // Calculate new range
        float perfectRatio = UIController.instance.uiRoot.transform.localScale.x / 0.003125f;

        // This needs to be 0 even at the end for reason of, when we hit PLAY btn, it won't look as if we are stuck in between classes 
        swordParticleSystem.Stop();

        // Ranges scale with the UI root's scale relative to 0.003125; for example, a root scale of
        // 0.00625 doubles each range.
        foreach (Light light in swordLights)
        {
            light.range *= perfectRatio;
            light.cullingMask = 0;
        }
    }

    void Update()
    {
        if (_startRotating)
        {
            _cachedTransform.Rotate( -rotationPerSecond * Time.deltaTime);
        }
        else
        {
            Quaternion cachedQuaternion = _cachedTransform.localRotation;

            if (cachedQuaternion.y >= 180 || _cachedTransform.localRotation.y >= 360)
            {
                _cachedTransform.Rotate(-rotationPerSecond * Time.deltaTime);
            }
        }
    }

    public void StartRotating()
    {
        _startRotating = true;
    }

    public void StopRotating()
    {
        _startRotating = false;
        // The current euler angles are stored as the starting point for
        // LerpSwordToInitialPosition.
        _startResetRotation = _cachedTransform.localRotation.eulerAngles;
    }

    public void StartDisolveAnim()
    {
        playDisolveAnimForward = true;

        swordParticleSystem.gameObject.SetActive(true);
        // Simulate(0) restarts the system from its beginning before it plays.
        swordParticleSystem.Simulate(0);
        swordParticleSystem.Play();

        // Starting the coroutine by name allows it to be referred to by that string.
        StartCoroutine("LerpDisolveValue");
    }

    public void ResetDisolveAnim()
    {
        playDisolveAnimForward = false;

        swordParticleSystem.Stop();
        swordParticleSystem.Clear();
        swordParticleSystem.gameObject.SetActive(false);

        StartCoroutine("LerpDisolveValue");
    }

    public void DisableGlow()
    {
    }

    public void SetLightCullingMask(int cullingMask)
    {
        foreach (Light light in swordLights)
        {
            // The argument is a layer index, not a mask; for example, 5 gives 1 << 5 = 32, which
            // lights only layer 5.
            light.cullingMask = (1 << cullingMask);
        }
    }

    public void TurnOnForgedEffects(bool on)
    {
        if (on)
        {
            swordParticleSystem.gameObject.SetActive(true);
            swordParticleSystem.Play();
            // This sets the slice value at once, with no lerp.
            _swordMaterial.SetFloat("_SliceAmount", 1f);
        }
        else
        {
            _swordMaterial.SetFloat("_SliceAmount", 0);
            swordParticleSystem.Stop();
            swordParticleSystem.Clear();
            swordParticleSystem.gameObject.SetActive(false);
        }
    }

    private IEnumerator LerpSwordToInitialPosition()
    {
        var pointInTime = 0f;
        while (pointInTime <= resetRotationLerpDuration)
        {
            // The sword's rotation moves linearly from the stored euler angles to zero over
            // resetRotationLerpDuration seconds.
            _cachedTransform.localRotation = Quaternion.Euler(Vector3.Lerp(_startResetRotation, _initialSwordRotation, pointInTime / resetRotationLerpDuration));

            pointInTime += Time.deltaTime;
            yield return null;
        }
    }

    private IEnumerator LerpDisolveValue()
    {
        float pointInTime = 0f;
        // With a duration of 3, the value at 1.5 s is 0.5. The last frame runs while time is still
        // at or below the duration, so the value may stop just short of the end.
        while (pointInTime <= disolveDuration)
        {
            if (playDisolveAnimForward)
            {
                _disolvePercentage = Mathf.Lerp(0, 1, pointInTime / disolveDuration);
            }
            else
            {
                _disolvePercentage = Mathf.Lerp(1, 0, pointInTime / disolveDuration);
            }

            _swordMaterial.SetFloat("_SliceAmount", _disolvePercentage);

            pointInTime += Time.deltaTime;
            yield return null;
        }

        // Backward runs finish with an explicit 0, so the sword ends fully restored even if the
        // last lerp step stopped short.
        if (!playDisolveAnimForward)
        {
            _swordMaterial.SetFloat("_SliceAmount", 0);
        }
    }
}
}
