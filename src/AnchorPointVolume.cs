/*
 * Keeps a static registry of enabled volumes: each volume adds itself on Awake or OnEnable,
 * removes itself on OnDisable and fires the shared volumesChanged callback so listeners can react.
 * The first volume to wake becomes instance, and destroying it wipes the list and the callback.
 * With ExecuteInEditMode these callbacks also run in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AnchorPointVolume : MonoBehaviour
{
    public delegate void VolumesChanged();
    public static AnchorPointVolume instance;
    public static VolumesChanged volumesChanged;

    public static List<AnchorPointVolume> anchorPointVolumes = new List<AnchorPointVolume>();

    public bool isActive = false;

	public bool setFakeLights = false;

    public void ReAddVolume()
    {
        // With no instance set, this volume takes the role and clears any leftover entries before
        // adding itself.
        if (instance == null)
        {
            instance = this;
            anchorPointVolumes.Clear();
        }
        anchorPointVolumes.Add(this);
        isActive = true;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        anchorPointVolumes.Add(this);
        isActive = true;
    }

    void OnDestroy()
    {
        // Only the instance resets the shared state; other volumes are already taken off the list
        // by OnDisable, which Unity runs before OnDestroy.
        if (this == instance)
        {
            anchorPointVolumes.Clear();
            instance = null;
            volumesChanged = null;
        }
    }

    void OnEnable()
    {
        if (!anchorPointVolumes.Contains(this))
        {
            anchorPointVolumes.Add(this);
        }

        isActive = true;

        if (volumesChanged != null)
        {
            volumesChanged();
        }
    }

    void OnDisable()
    {
        anchorPointVolumes.Remove(this);

        isActive = false;

        if (volumesChanged != null)
        {
            volumesChanged();
        }
    }

    public Matrix4x4 storedVolumeLocalToWorld;
    public Bounds localVolumeBounds;
    public float fakeLightFadeDistance = 5.0f;
    public Color fakeLightColor = Color.black;
    public Vector3 fakeLightDirection = Vector3.zero;
}
