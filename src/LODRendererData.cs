/*
 * Serializable record of a mesh renderer, a load flag and its last LOD action.
 */
using UnityEngine;

[System.Serializable]
public class LODRendererData
{
    public bool loadState;
    public MeshRenderer meshRenderer;
    public LODAction lastLODAction;
}
