/*
 * Before this camera renders, blits the game camera's IOSPostEffects texture to the screen with
 * pass 3 of its material.
 */
using UnityEngine;

public class IOSPostEffectsFinalBlit : MonoBehaviour {
	IOSPostEffects iOSPostEffects;
	// Use this for initialization
	void Start () {

		iOSPostEffects = DorteVan.GameCamera.camera.GetComponent<IOSPostEffects>();
	
	}
	
	void OnPreRender () {

		Graphics.Blit(iOSPostEffects.cameraRenderTexture,null, iOSPostEffects.cameraBlitMat,3);
	
	}

}
