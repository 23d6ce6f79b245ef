/*
 * Limits how many enemy meshes are drawn. At or under maxEnemyRender every enemy is shown. Above
 * it, all enemies are hidden, then only the nearest ones inside this camera's horizontal view cone
 * are shown again. Toggles are created lazily per enemy GameObject and are dropped once their
 * object is destroyed. On destroy, every tracked enemy is made visible again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZoneSystem.Spawn;
public class EnemyRenderLimit : MonoBehaviour {
const int CHECKS_PER_FRAME = 8;
public int maxEnemyRender = 3;
public bool runInEditor = false;
/// <summary>
/// The key is the enemy GameObject's GetHashCode.
/// </summary>
private Dictionary<int, MeshRenderersToggle> _renderersToggles = new Dictionary<int, MeshRenderersToggle>(0);
private EnemySpawnPoint[] _spawns;
void Start () {
}

void Update () {
if(!PrerequisitesOk)
{
return;
}
List<EnemySpawnPoint> spawnPoints = new List<EnemySpawnPoint>(Seltalio.data.GameController.world.currentZone.enemySpawnManager.GetSpawnPoints());
// At or below the limit every current enemy is shown.
if(spawnPoints.Count <= maxEnemyRender)
{
for(int i = 0; i < spawnPoints.Count; ++i)
{
if(spawnPoints[i] != null && spawnPoints[i].enemy != null && spawnPoints[i].enemy.enemyGo != null)
{
MeshRenderersToggle shown;
if(_renderersToggles.TryGetValue(spawnPoints[i].enemy.enemyGo.GetHashCode(), out shown))
{
shown.SetStateAll(true);
}
}
}
return;
}
// Over the limit, every enemy is hidden first, and only the chosen ones are re-enabled below.
for(int i = 0; i < spawnPoints.Count; ++i)
{
if(spawnPoints[i] != null && spawnPoints[i].enemy != null && spawnPoints[i].enemy.enemyGo != null)
{
int j = spawnPoints[i].enemy.enemyGo.GetHashCode();
if(!_renderersToggles.ContainsKey(j))
{
_renderersToggles.Add(j, new MeshRenderersToggle(spawnPoints[i].enemy.enemyGo));
}
_renderersToggles[j].SetStateAll(false);
}
}
// This gives a cosine threshold. A fieldOfView of 60 gives cos(30°), which is about 0.87.
float cosineThreshold = Mathf.Cos(GetComponent<Camera>().fieldOfView / 2 * Mathf.Deg2Rad);
MeshRenderersToggle[] spawnPointsSortedMrt = FovSorted(cosineThreshold);
IComparer myComparer = new ComparerMrt();
// Sorting is by ascending viewDistance, so the first maxEnemyRender entries are the nearest in
// view.
System.Array.Sort(spawnPointsSortedMrt, myComparer);
for(int i = 0; i < spawnPointsSortedMrt.Length; ++i)
{
if(i < maxEnemyRender)
{
spawnPointsSortedMrt[i].SetStateAll(true);
}
}
}
void OnDestroy() {
foreach(var i in _renderersToggles)
{
i.Value.SetStateAll(true);
}
}
public MeshRenderersToggle[] FovSorted(float cosineThreshold)
{
Matrix4x4 myMatrix = Matrix4x4.identity;
myMatrix.SetTRS(this.transform.position, this.transform.rotation, Vector3.one);
List<MeshRenderersToggle> ret = new List<MeshRenderersToggle>(0);
List<int> stale = new List<int>(0);
foreach(var i in _renderersToggles)
{
MeshRenderersToggle mrt = i.Value;
if(mrt.gameObject == null)
{
stale.Add(i.Key);
continue;
}
Vector3 vectorDistance = mrt.gameObject.transform.position - this.transform.position;
// Height is zeroed, so the view test and distance are measured on the horizontal plane only.
vectorDistance[1] = 0;
float dotProduct = Vector3.Dot(this.transform.forward, vectorDistance.normalized);
// Only enemies strictly inside the cone get a fresh viewDistance and take part in the sort.
if(dotProduct > cosineThreshold)
{
mrt.viewDistance = vectorDistance.magnitude;
ret.Add(mrt);
}
}
// Stale keys are removed after enumeration, because changing the dictionary during foreach throws.
for(int k = 0; k < stale.Count; ++k)
{
_renderersToggles.Remove(stale[k]);
}
return ret.ToArray();
}
protected bool PrerequisitesOk
{
get
{
if(Application.isEditor && !runInEditor)
{
return false;
}
if(Seltalio.data.Hero.isInsideDungeon)
{
return false;
}
if(Seltalio.data.GameController.world == null)
{
return false;
}
if(Seltalio.data.GameController.world.currentZone == null)
{
return false;
}
if(Seltalio.data.GameController.world.currentZone.enemySpawnManager == null)
{
return false;
}
return true;
}
}
public class ComparerInt : IComparer
{
public int Compare(object x, object y)
{
int[] x1 = (int[])x;
int[] y1 = (int[])y;
// This orders by first element and never returns 0.
return ((x1[0] >= y1[0])? 1 : -1);
}
}
public class ComparerMrt : IComparer
{
public int Compare(object x, object y)
{
MeshRenderersToggle x1 = (MeshRenderersToggle)x;
MeshRenderersToggle y1 = (MeshRenderersToggle)y;
// Equal distances compare as greater.
return ((x1.viewDistance < y1.viewDistance)? -1 : 1);
}
}
}
