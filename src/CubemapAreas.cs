/*
 * Picks the probe nearest a tracked position by a distance-plus-radius score and publishes its
 * cubemap and rim color as global shader values. In play mode a coroutine re-checks about once per
 * second of TimeHandler time. The editor context-menu command bakes every probe in the scene with
 * one shared temporary camera.
 */
using UnityEngine;
using System.Collections;
[ExecuteInEditMode]
public class CubemapAreas : MonoBehaviour {
/// <summary>
/// Each value is the number of blur passes, because GaussianBlur casts it to an int iteration
/// count; _0x means no blurring.
/// </summary>
public enum GausseianBlurType
{
	_0x = 0,
	_1x = 1,
	_2x = 2,
	_4x = 4,
	_8x = 8,
	_16x = 16,
	_32x = 32
}
public static bool ShowProbeGizmos = false;
public bool showProbeGizmos = false;
public GausseianBlurType gaussianBlur = GausseianBlurType._2x;
public Material mergeCubemapMaterial;
public Color backgroundColor = Color.black;
private CubemapProbe[] _probes;
private float _timer = 0;
public bool TestScene = false;
/// <summary>
/// This stays -1 until the first loop pass, so the first pass always sets the globals and Update
/// draws no line before then.
/// </summary>
private int _currentProbe = -1;
void Start() {
_probes = FindObjectsOfType<CubemapProbe>();
if(_probes == null || _probes.Length == 0)
{
this.enabled = false;
}
if(Application.isPlaying)
{
StartCoroutine(UpdateLoop ());
}
}
void Update() {
ShowProbeGizmos = showProbeGizmos;
if(showProbeGizmos && _currentProbe > -1)
{
CubemapProbe probe = _probes[_currentProbe];
Debug.DrawLine(Position(), probe.transform.position, Color.yellow);
}
}
[ContextMenu ("Bake all cubemaps")]
private void BakeAllProbes()
{
// The using block destroys the temporary camera when it ends, even if a bake throws.
using(var cam = new TemporaryCamera())
{
_probes = FindObjectsOfType<CubemapProbe>();
for(int i = 0; i < _probes.Length; ++i)
{
_probes[i].BakeNow(cam.camera, gaussianBlur, mergeCubemapMaterial, backgroundColor);
}
}
}
private IEnumerator UpdateLoop()
{
while(true)
{
while(_timer > 0)
{
_timer -= TimeHandler.GetInstance().DeltaTime;
yield return 0;
}
_timer = 1;
int closestProbe = GetClosestProbe(Position());
if(closestProbe != _currentProbe)
{
_currentProbe = closestProbe;
CubemapProbe probe = _probes[_currentProbe];
if(probe.cubemap != null)
{
Shader.SetGlobalTexture("_CubemapProbe", _probes[_currentProbe].cubemap);
Shader.SetGlobalColor("_CubemapProbeRim", _probes[_currentProbe].rimColor);
}
}
yield return 1;
}
}
private Vector3 Position()
{
if(TestScene)
{
return new Vector3(0,0,0);
}
return Seltalio.data.Hero.ingameModel.transform.position;
}
private int GetClosestProbe(Vector3 position)
{
int closestIndex = 0;
float bestScore = float.PositiveInfinity;
for(int i = 0; i < _probes.Length; ++i)
{
// A larger radius makes a probe less likely to win. For example, a probe 5 away with radius 10
// scores 15 and loses to one 8 away with radius 2, which scores 10.
float score = (position - _probes[i].transform.position).magnitude + _probes[i].radius;
if(score < 0)
{
score = -score;
}
if(score < bestScore)
{
bestScore = score;
closestIndex = i;
}
}
return closestIndex;
}
}
