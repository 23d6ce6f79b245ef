/*
 * Animates the "_DissolveValue" shader float on this object's renderer from 1 down to 0. After
 * _TimeUntilStartDisolving elapses, Update lowers the value each frame. At 0 it may tell the
 * Enemy's EnemyController to recycle and may hide the renderer; on the next frame DestroyThis puts
 * oldMaterial back, fires callback once, and either deactivates the GameObject or removes this
 * component. OnDisable resets the value to 1, re-shows renderers hidden here, and finishes early
 * if a material swap is still pending.
 */
using UnityEngine;

public class DisolvingScript : MonoBehaviour {

    private float _DisolvedValue = 1;
    public float _TimeUntilStartDisolving = 0.1f;
    public float _DisolveSpeed = .3f;

    private bool _finishDissolve;
    private bool _materialRestored;

    public System.Action callback;
    public GameObject Enemy;
    public Material oldMaterial;
    public bool Recycle = true;
    public bool disableWhenDone;

    private Renderer _renderer;
    [System.NonSerialized]
    bool enableRenderers;
    

    /// <summary>
    /// Looks up the Renderer on first use and caches it.
    /// </summary>
    Renderer renderer
    {
        get
        {
            if (_renderer == null)
            {
                _renderer = gameObject.GetComponent<Renderer>();
            }
            return _renderer;
        }
    }
	
	// Update is called once per frame
	void Update () {

        // Finishing is deferred to the frame after the value reaches 0, or after RemoveDissolve.
        if (_finishDissolve)
        {
            DestroyThis();
            return;
        }

        if (renderer != null)
        {
            renderer.material.SetFloat("_DissolveValue", _DisolvedValue);
        }
        else
        {
            GetComponent<SkinnedMeshRenderer>().material.SetFloat("_DissolveValue", _DisolvedValue);
        }

        // The delay counts down in Time.deltaTime, while the dissolve itself uses TimeHandler's
        // DeltaTime. With the defaults the value drops 0.3 per TimeHandler second, so it takes
        // about 3.3 of those seconds after the 0.1 s delay.
        _TimeUntilStartDisolving -= Time.deltaTime;
        if (_TimeUntilStartDisolving <= 0)
        {
            _DisolvedValue -= _DisolveSpeed * TimeHandler.GetInstance().DeltaTime;
        }

        if (_DisolvedValue <= 0)
        {
            // Recycling is requested only when the object has a parent, Recycle is set and Enemy
            // carries an EnemyController.
            if (gameObject.transform.parent != null && Recycle && Enemy != null && Enemy.GetComponent<EnemyController>() != null)
            {
                Enemy.GetComponent<EnemyController>().OnEnemyReadyToRecycle();
            }
            if (disableWhenDone)
            {
                // Recorded so OnDisable can turn the hidden renderer back on.
                enableRenderers = true;
                if (renderer != null)
                {
                    renderer.enabled = false;
                }
                else
                {
                    GetComponent<SkinnedMeshRenderer>().enabled = false;
                }
            }
            _finishDissolve = true;
        }

        if (renderer != null)
        {
            // Only multi-material renderers go through this loop; the single-material case is
            // covered by the write at the top of Update.
            if (renderer.materials.Length > 1)
            {
                for (int i = 0; i < renderer.materials.Length; i++)
                {
                    renderer.materials[i].SetFloat("_DissolveValue", _DisolvedValue);
                }
            }
        }
        else
        {
            if(GetComponent<SkinnedMeshRenderer>().materials.Length>1)
            {
                for (int i = 0; i < GetComponent<SkinnedMeshRenderer>().materials.Length; i++)
                {
                    GetComponent<SkinnedMeshRenderer>().materials[i].SetFloat("_DissolveValue", _DisolvedValue);
                }
            }
        }

	
	}
    void OnDisable()
    {
        if (renderer != null)
        {
            if (renderer != null)
            {
                renderer.material.SetFloat("_DissolveValue", 1);
            }
            if (enableRenderers)
            {
                renderer.enabled = true;
            }
        }
        else
        {
            SkinnedMeshRenderer skinnedRenderer = GetComponent<SkinnedMeshRenderer>();
            if (skinnedRenderer != null)
            {
                skinnedRenderer.material.SetFloat("_DissolveValue", 1);
            }
            if (enableRenderers)
            {
                skinnedRenderer.enabled = true;
            }
        }
        if (oldMaterial != null)
        {
            DestroyThis();
        }
    }
    void DestroyThis()
    {
        // The guard limits the material restore and the callback to one run per component, even if
        // DestroyThis is reached again.
        if (!_materialRestored)
        {
            _materialRestored = true;
            renderer.material = oldMaterial;
            oldMaterial = null;
            if (callback != null) callback();
        }
        if (disableWhenDone)
        {
            NGUITools.SetActive(this.gameObject, false);
            // Cleared so that a later DestroyThis removes the component instead of deactivating
            // again.
            disableWhenDone = false;
        }
        else
        {
            GameObject.Destroy(this);
        }
    }
    public void RemoveDissolve()
    {
        _finishDissolve = true;
    }

    /// <summary>
    /// Writes the given value to the materials without changing _DisolvedValue, so the next Update
    /// overwrites it.
    /// </summary>
    public void ResetFade(float value)
    {
        if (_finishDissolve)
        {
            DestroyThis();
            return;
        }

        if (renderer != null)
        {
            renderer.material.SetFloat("_DissolveValue", value);
        }
        else
        {
            GetComponent<SkinnedMeshRenderer>().material.SetFloat("_DissolveValue", value);
        }

        if (renderer != null)
        {
            if (renderer.materials.Length > 1)
            {
                for (int i = 0; i < renderer.materials.Length; i++)
                {
                    renderer.materials[i].SetFloat("_DissolveValue", value);
                }
            }
        }
        else
        {
            if (GetComponent<SkinnedMeshRenderer>().materials.Length > 1)
            {
                for (int i = 0; i < GetComponent<SkinnedMeshRenderer>().materials.Length; i++)
                {
                    GetComponent<SkinnedMeshRenderer>().materials[i].SetFloat("_DissolveValue", value);
                }
            }
        }
    }
}
