/*
 * Scrolls the main texture of each listed mesh upward over time once StartCasting is called,
 * moving its vertical offset from startingOffset toward endOffSet at speed units per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastCorruption : MonoBehaviour {
	public bool started;
	public Vector2 tiling = new Vector2(0,0);
	public float startingOffset = -0.2f;
	public float endOffSet = 1f;
	public float speed = 1f;
	public List<MeshRenderer> effectMeshes = new List<MeshRenderer>();
	
	// Use this for initialization
	void Start () {
		foreach(MeshRenderer mesh in effectMeshes){
			mesh.material.SetTextureScale("_MainTex", tiling);
			mesh.material.SetTextureOffset("_MainTex", new Vector2(0, startingOffset));		
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(started && effectMeshes.Count != 0 && startingOffset <= endOffSet){			
			// startingOffset holds the current offset and can pass endOffSet by one frame's step,
			// e.g. 0.95 + 0.1 gives 1.05, after which scrolling stops.
			startingOffset += Time.deltaTime * speed;
			foreach(MeshRenderer mesh in effectMeshes){
					mesh.material.SetTextureOffset("_MainTex", new Vector2(0, startingOffset));
			}
		}
	}
	
	public void StartCasting(){
		started = true;
	}
}
