/*
 * Drives a dissolve shader value on this object's renderer upward from 0 after a short delay, then
 * restores the stored old shared material and removes itself. Each frame RunOnce writes the
 * current value, counts down the delay and then adds speed times delta. Once the value reaches 1,
 * the next Update restores oldMaterial. Disabling the object while a material is stored forces the
 * value to 1 and restores the material at once.
 */
using UnityEngine;

public class FadeInDisolvingScript: MonoBehaviour {

    private float _DisolvedValue;
    private bool _finishDissolve;
    public float _TimeUntilStartDisolving = 0.1f;
    public float _DisolveSpeed = 0.3f;
    public GameObject Enemy;

    public Material oldMaterial;
    private Renderer _renderer;

    public bool Recycle = true;

    void OnEnable()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Update()
    {
        if (_finishDissolve)
        {
            DestroyThis();
        }
        else
        {
            RunOnce();
        }
    }

    public void SetOldMaterial(Material aMat)
    {
        oldMaterial = aMat;
    }

    void OnDisable()
    {
        if (_renderer != null && oldMaterial != null)
        {
            _renderer.material.SetFloat("_DissolveValue", 1);
            DestroyThis();
        }
    }

    void DestroyThis()
    {
        _renderer.sharedMaterial = oldMaterial;
        oldMaterial = null;
        Destroy(this);
    }

    public void RunOnce()
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<Renderer>();
        }
        _renderer.material.SetFloat("_DissolveValue", _DisolvedValue);
        // The delay counts down with Unity's Time.deltaTime, while the dissolve itself advances
        // with TimeHandler's delta.
        _TimeUntilStartDisolving -= Time.deltaTime;
        if (_TimeUntilStartDisolving <= 0)
        {
            // With speed 0.3, the value climbs from 0 to 1 in about 3.3 seconds of handler time.
            _DisolvedValue += _DisolveSpeed * TimeHandler.GetInstance().DeltaTime;
            if (_DisolvedValue >= 1)
            {
                _finishDissolve = true;
            }
        }
    }
	
	public void SetDissolveValue(float value)
	{
		_finishDissolve = value >= 1;
		_DisolvedValue = value;
		// Needs _renderer to be set already, either by OnEnable or by an earlier RunOnce.
		_renderer.material.SetFloat("_DissolveValue", _DisolvedValue);
	}

    public void RemoveDissolve()
    {
        _finishDissolve = true;
    }
}
