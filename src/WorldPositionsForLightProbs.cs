/*
 * Stores each renderer's lightmap index and scale/offset and writes them back onto the renderers
 * on Awake or when called, as DungeonBatcher does. In the editor it also keeps WorldSpacePosition
 * in step with the transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldPositionsForLightProbs : MonoBehaviour 
{
	public Vector3 WorldSpacePosition;
	public string Path = string.Empty;
	public List<LightmapInfoMesh> LightmapedMeshes = new List<LightmapInfoMesh>();

	void  Awake (){
		UpdateLightmapInformation();
	}
	
	[System.Serializable]
	public class LightmapInfoMesh 
	{
		public MeshRenderer theMeshRenderer;
		public int LightmapIndex;
		public Vector4 LightmapScaleOffset;
	}

	public void UpdateLightmapInformation()
	{
		for (int i = 0; i < LightmapedMeshes.Count; ++i)
		{
			// Null entries and entries without a renderer are skipped. In the editor each one logs
			// a warning.
			if (LightmapedMeshes[i] != null && LightmapedMeshes[i].theMeshRenderer != null)
			{
				LightmapedMeshes[i].theMeshRenderer.lightmapIndex = LightmapedMeshes[i].LightmapIndex;
				LightmapedMeshes[i].theMeshRenderer.lightmapScaleOffset = LightmapedMeshes[i].LightmapScaleOffset;
			}
			else if (Application.isEditor)
			{
				Debug.LogWarning("Tile has nulls inside of the mesh renderer list", gameObject);
			}
		}
	}

  void OnDrawGizmos() 
  {
    // Runs only outside play mode, so the stored position is not updated at runtime.
    if (!Application.isPlaying)
    {
      //// make sure position is correct in the editor
      WorldSpacePosition = this.transform.position;
    }
  }
}
