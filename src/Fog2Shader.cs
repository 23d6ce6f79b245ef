using UnityEngine;
public class Fog2Shader : MonoBehaviour {
private Material material;
// Use this for initialization
void Start () {
// .material returns this renderer's own instance, so the colour is set only on this object.
material = GetComponent<Renderer>().material;
}

// Update is called once per frame
void Update () {
// Copied every frame so that changes to the fog colour show up at once.
material.SetColor("_FogColor", RenderSettingsGameProxy.fogColor);
}
}
