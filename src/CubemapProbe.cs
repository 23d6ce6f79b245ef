/*
 * Bakes the assigned cubemap from this probe's position. It renders an optional background pass
 * from the BackgroundCamera object and a scene pass into two 32-pixel scratch cubemaps, then
 * merges them per pixel by the scene alpha. It then blurs the result by rendering each face
 * through the given material. Baking only happens when a cubemap is assigned, and the blur is
 * skipped when no material is given.
 */
using UnityEngine;
public class CubemapProbe : MonoBehaviour {
public float radius = 10;
public Cubemap cubemap;
public Color rimColor = Color.grey;
private void OnDrawGizmos()
{
Gizmos.DrawIcon(transform.position, "../Editor Default Resources/cubemapProbe.tga", true);
}
public void BakeNow(Camera cam, CubemapAreas.GausseianBlurType gaussianBlur, Material mergeCubemapMaterial, Color backgroundColor)
{
if(cubemap != null)
{
var cubemap0 = new Cubemap(32, TextureFormat.ARGB32, false);
var cubemap1 = new Cubemap(32, TextureFormat.ARGB32, false);
cam.transform.position = transform.position;
cam.useOcclusionCulling = false;
var background = GameObject.FindObjectOfType<DorteVan.BackgroundCamera>();
bool backgroundCubemap = background != null;
if(backgroundCubemap)
{
// Fog distances are scaled to a tenth for the background render and restored right after it, so a
// fog start of 100 becomes 10.
float scale = 0.1f;
float savedFogStart = RenderSettingsGameProxy.fogStartDistance;
float savedFogEnd = RenderSettingsGameProxy.fogEndDistance;
RenderSettingsGameProxy.fogStartDistance = savedFogStart * scale;
RenderSettingsGameProxy.fogEndDistance = savedFogEnd * scale;
cam.transform.position = background.transform.position;
cam.clearFlags = CameraClearFlags.Skybox;
// The background pass draws only layer 18.
cam.cullingMask = 1 << 18;
cam.RenderToCubemap(cubemap0);
RenderSettingsGameProxy.fogStartDistance = savedFogStart;
RenderSettingsGameProxy.fogEndDistance = savedFogEnd;
}
cam.clearFlags = CameraClearFlags.SolidColor;
cam.backgroundColor = backgroundColor;
// The scene pass draws layers 0 and 14 to 17, with empty pixels cleared to backgroundColor.
cam.cullingMask = 1 << 0 | 1 << 14 | 1 << 15 | 1 << 16 | 1 << 17;
cam.transform.position = this.transform.position;
cam.RenderToCubemap(cubemap1);
// With no background, the scene render is also used as the background, so the merge yields the
// scene pixels throughout.
if(!backgroundCubemap)
{
CopyCubemap(cubemap1, cubemap0);
}
MergeCubemap(cubemap0, cubemap1, ref cubemap);
GaussianBlur(ref cubemap, gaussianBlur, mergeCubemapMaterial);
cubemap0.Destroy();
cubemap1.Destroy();
}
}
private void GaussianBlur(ref Cubemap cubemap1, CubemapAreas.GausseianBlurType gaussianBlur, Material mergeCubemapMaterial)
{
if(mergeCubemapMaterial == null)
{
return;
}
// There is one rotation per face, indexed in CubemapFace order, so the material samples _Cubemap
// in that face's direction.
Matrix4x4[] faceRotations = new Matrix4x4[6];
faceRotations[0] = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0,90,0), Vector3.one);
faceRotations[1] = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0,-90,0), Vector3.one);
faceRotations[2] = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(90,0,0), Vector3.one);
faceRotations[3] = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(-90,0,0), Vector3.one);
faceRotations[4] = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0,0,0), Vector3.one);
faceRotations[5] = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0,180,0), Vector3.one);
int size = cubemap1.width;
RenderTexture rt = RenderTexture.GetTemporary(size, size, 0);
Texture2D faceTexture = new Texture2D(size, size);
Cubemap tempC = new Cubemap(size,cubemap1.format,false);
int iterations = (int)(gaussianBlur);
for(int iterationIdx = 0; iterationIdx < iterations; ++iterationIdx)
{
for(int axis = 0; axis < 6; ++axis)
{
mergeCubemapMaterial.SetMatrix("rotationMatrix", faceRotations[axis]);
mergeCubemapMaterial.SetTexture("_Cubemap", cubemap1);
// The material writes one face into rt; ReadPixels then copies it from the active render target
// back to the CPU texture.
Graphics.Blit(null, rt, mergeCubemapMaterial, 0);
RenderTexture.active = rt;
faceTexture.ReadPixels(new Rect(0,0,size,size),0,0);
faceTexture.Apply(false);
tempC.SetPixels(faceTexture.GetPixels(0), (CubemapFace) axis );
}
tempC.Apply(false);
// Faces are written back only after all six are rendered, so each face in a pass samples the
// cubemap as it was before that pass.
for(int axis = 0; axis < 6; ++axis)
{
cubemap1.SetPixels(tempC.GetPixels((CubemapFace) axis, 0), (CubemapFace) axis, 0 );
}
cubemap1.Apply(false);
}
tempC.Destroy();
faceTexture.Destroy();
RenderTexture.ReleaseTemporary(rt);
}
private void MergeCubemap(Cubemap c0, Cubemap c1, ref Cubemap dst)
{
for(int axis = 0; axis < 6; ++axis)
{
var cubemapFace = (CubemapFace) axis;
var pixels0 = c0.GetPixels(cubemapFace);
var pixels1 = c1.GetPixels(cubemapFace);
var pixels = new Color[pixels0.Length];
for(int i = 0; i < pixels0.Length; ++i)
{
// When t is 0, Lerp returns the background pixel. A scene alpha of 1.0 or 0.0 keeps the
// background, while a scene alpha of 0.5 gives t = 1 and takes the scene pixel.
float t = pixels1[i].a > 0.99f || pixels1[i].a < 0.001f ? 0 : 1;
pixels[i] = Color.Lerp(pixels0[i], pixels1[i], t);
}
dst.SetPixels(pixels, cubemapFace);
}
dst.Apply(false);
}
public void CopyCubemap(Cubemap src, Cubemap dst)
{
for(int axis = 0; axis < 6; ++axis)
{
var cubemapFace = (CubemapFace) axis;
dst.SetPixels(src.GetPixels(cubemapFace), cubemapFace);
}
dst.Apply();
}
public string GetScenePath()
{
return string.Empty;
}
private string ProbeName()
{
return "probe" + GetHashCode() + ".cubemap";
}
}
