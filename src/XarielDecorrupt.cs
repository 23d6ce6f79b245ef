/*
 * Fades a "_DissolveValue" shader float over time: out on the body and cape dissolve materials,
 * and in on the normal renderers. The b-prefixed methods only raise flags. Update advances
 * whichever fades are flagged at 0.4 per second, so a full pass between 0 and 1 takes about 2.5
 * seconds. A reset flag restores the cached original materials and the starting values.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;

public class XarielDecorrupt : MonoBehaviour {
	/// <summary>
	/// Fade-in level for meshRenderesNormal; it starts at 0 as a field default and rises toward 1.
	/// </summary>
	float disNormalDiffuse;
	public bool resetcheck = false;
	public bool disThresDiffuseOut = false;
	public bool disThresDiffuseIn = false;
	public Material[] matsBody = new Material[2];
	public Material[] matsCape = new Material[2];


	public List <SkinnedMeshRenderer> meshRenderesBody;
	public List <SkinnedMeshRenderer> meshRenderesCape;
	public List <SkinnedMeshRenderer> meshRenderesNormal;

	/// <summary>
	/// Single-slot arrays, filled in Start with slot 0 of each list's first renderer and assigned
	/// back whole in reset, which leaves each renderer with one material.
	/// </summary>
	Material[] OldMaterialBody = new Material[1];
	Material[] OldMaterialCape = new Material[1];
	float disThresDiffuse =1;
	// Use this for initialization
	void Start () {
		if (meshRenderesBody.Count != 0) {
			OldMaterialBody[0]=meshRenderesBody[0].materials[0];
		}
		if (meshRenderesCape.Count != 0) {
			OldMaterialCape[0]=meshRenderesCape[0].materials[0];
		}
	}
	void bfadeOutDiffuse(){
		disThresDiffuseOut = true;
	}
	void bfadeInDiffuse(){
		disThresDiffuseIn = true;
	}
	void breset()
	{
		resetcheck = true;
	}
	// Update is called once per frame
	void Update () {
		fadeOutDiffuse ();
		fadeinDiffuse ();
		// reset runs last, so a reset requested this frame overrides the values the two fades just
		// wrote.
		reset ();

	}

	void addMaterials()
	{
		foreach(SkinnedMeshRenderer meshRenderer in meshRenderesBody){
			meshRenderer.materials=matsBody;
		}
		foreach(SkinnedMeshRenderer meshRenderer2 in meshRenderesCape){
			meshRenderer2.materials=matsCape;
		}
		if (meshRenderesBody.Count != 0) {
			matsBody[0].SetFloat ("_DissolveValue", 1);
		}
		if (meshRenderesCape.Count != 0) {
			matsCape[0].SetFloat("_DissolveValue",1);
		}
		if (meshRenderesNormal.Count != 0) { 		
			// Uses indexes 0 to 2, so a non-empty list must hold at least three renderers.
			meshRenderesNormal[0].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);
			meshRenderesNormal[1].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);
			meshRenderesNormal[2].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);	
		}
	}
	void fadeOutDiffuse(){
		if (disThresDiffuse > 0 && disThresDiffuseOut) {

			// The value is written before it is reduced, so the last value sent is the final
			// positive one; at 60 fps each step is about 0.0067.
			matsBody [0].SetFloat ("_DissolveValue", disThresDiffuse);
			matsCape [0].SetFloat ("_DissolveValue", disThresDiffuse);
			disThresDiffuse -= Time.deltaTime * 0.4f;
		
		} else if (disThresDiffuse <= 0 && disThresDiffuseOut) {
			disThresDiffuseOut=false;
		}
	}
	void fadeinDiffuse()
	{
		if (disNormalDiffuse < 1 && disThresDiffuseIn) {		
			meshRenderesNormal[0].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);
			meshRenderesNormal[1].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);
			meshRenderesNormal[2].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);
			disNormalDiffuse += Time.deltaTime * 0.4f;

		}else if(disNormalDiffuse>=1 &&  disThresDiffuseIn){
			disThresDiffuseIn=false;

		}
	}

	void reset()
	{		
		if (resetcheck) {
			if ((meshRenderesBody.Count != 0 ) && (matsBody[0] !=null)) {
			disThresDiffuse =1;
			matsBody [0].SetFloat ("_DissolveValue", disThresDiffuse);
			}
			if ((meshRenderesCape.Count != 0) && (matsCape[0] !=null)) {
			disThresDiffuse=1;
			matsCape[0].SetFloat("_DissolveValue",disThresDiffuse);
			}
			// The original materials are put back only when both lists have renderers.
			if ((meshRenderesBody.Count != 0 ) && (meshRenderesCape.Count != 0) ) {
				foreach(SkinnedMeshRenderer meshRenderer in meshRenderesBody){
					meshRenderer.materials=OldMaterialBody;
				}
				foreach(SkinnedMeshRenderer meshRenderer2 in meshRenderesCape){
					meshRenderer2.materials=OldMaterialCape;
				}
			}
			if (meshRenderesNormal.Count != 0) { 
				disNormalDiffuse=0;
				meshRenderesNormal[0].materials[0].SetFloat("_DissolveValue", disNormalDiffuse);
			}				
			resetcheck =false;
		}
	}
}
