/*
 * Switches each LodSystemData entry between its high-resolution and LOD states from the camera's
 * distance to the entry's bounds, and draws editor gizmos outlining each entry's switch range.
 * Start prepares every entry. On SUPER_LOW devices with at most 1024 MB of memory, it also pins
 * entries to high resolution and destroys their low-level objects, and LateUpdate then skips all
 * work on such devices. Otherwise LateUpdate re-evaluates every entry after a large camera jump,
 * and a few entries per frame in turn, passing each squared distance to CalculateLOD. OnDrawGizmos
 * rebuilds per-entry debug meshes when bounds, distance or the cached preset change.
 */
using UnityEngine;
using System.Collections.Generic;
using DorteVan;

[System.Serializable]
public class LodSystem : MonoBehaviour
{
    /// <summary>
    /// Template mesh with 26 submeshes, copied per entry and reshaped around its bounds in
    /// OnDrawGizmos; when null, plain cubes are drawn instead.
    /// </summary>
    [HideInInspector]
    public Mesh distanceDebugMesh;

    /// <summary>
    /// Entries evaluated by LateUpdate; their order sets the round-robin order, and each entry
    /// holds its own cached debug mesh and last drawn size and distance.
    /// </summary>
    [HideInInspector]
    public List<LodSystemData> LodData = new List<LodSystemData>();       // Just a lonely list of LODSystemData's... weeeeeeee

    [HideInInspector]
    public MobileDeviceManager.PresetType lodPreset = MobileDeviceManager.PresetType.HIGH;

    /// <summary>
    /// When true, no entry's range gizmo is drawn, whatever its ShowRadius.
    /// </summary>
    [HideInInspector]
    public bool hideAllGizmos;

    /// <summary>
    /// Preset whose multiRangeLOD scales the gizmo ranges; taken from MobileDeviceManager in Start
    /// or set through CurrentSettings.
    /// </summary>
    MobileDeviceManager.Preset currentSettings;
    /// <summary>
    /// Preset seen on the previous gizmo pass; a difference from currentSettings makes the debug
    /// meshes drawn on that pass rebuild.
    /// </summary>
    MobileDeviceManager.Preset lastCurrentSettings;

    /// <summary>
    /// Replacing the preset here reruns no LOD decision; it only affects gizmo drawing, which
    /// notices the new value by comparing it with lastCurrentSettings.
    /// </summary>
    public MobileDeviceManager.Preset CurrentSettings
    {
        set
        {
            currentSettings = value;
        }
        get
        {
            return currentSettings;
        }
    }

    void Start()
    {
        // Cached before anything else so gizmos drawn during play use the device's preset.
        currentSettings = MobileDeviceManager.CurrentSettings;
        for (int i = 0; i < LodData.Count; i++)
        {
            LodData[i].SetupData();
        }
        // SystemInfo.systemMemorySize is in megabytes, so this picks SUPER_LOW devices with 1 GB
        // or less; LateUpdate uses the same test to stop evaluating, so the state set here is
        // kept.
        if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
        {
            if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW)
            {
                for (int i = 0; i < LodData.Count; i++)
                {
                    // Each entry is put into its high-resolution state before its low-level object
                    // is destroyed, since LateUpdate will never switch it back on these devices.
                    LodData[i].SetToHighRezState();
                    Object.Destroy(LodData[i].LowLevelObj);
                }
            }
            // Lets the engine release assets no longer referenced now that the low-level objects
            // are gone.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Position in LodData where the next per-frame batch starts; reset to zero after a full pass.
    /// </summary>
    private int _nextIndex;
    /// <summary>
    /// Camera position from the previous LateUpdate; starts at the origin, so the first frame does
    /// a full pass if the camera is more than 3 units from it.
    /// </summary>
    private Vector3 lastPos;
    void LateUpdate()
    {
        if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
        {
            return; // Faster out...
        }
        // No work while no game camera exists; lastPos is then also left unchanged.
        if (GameCamera.camera != null)
        {
            // Squared lengths are compared with 3 squared (9) to avoid a square root. lastPos is
            // written every frame, so this measures movement since the previous frame: a camera
            // moving 4 units in one frame re-evaluates all entries, while 1 unit per frame only
            // runs the batch below.
            if (Vector3.SqrMagnitude(lastPos - GameCamera.camera.transform.position) > 3.0f * 3.0f)
            {
                for (int i = 0; i < LodData.Count; i++)
                {
                    // ClosestPoint returns the camera position itself when it lies inside the
                    // bounds, so the distance there is zero and the entry counts as near.
                    float sqrdDistToObj = Vector3.SqrMagnitude(LodData[i].LodBounds.ClosestPoint(GameCamera.camera.transform.position) - GameCamera.camera.transform.position);
                    CalculateLOD(sqrdDistToObj, LodData[i]);
                }
                _nextIndex = 0;
            }
            else
            {
                // At most four entries per frame: with 20 entries a full cycle takes five frames;
                // with 2 entries the index wraps and each is evaluated twice in one frame, which
                // is harmless because CalculateLOD only acts on a state change.
                const int count = 4;
                // The Count check keeps an empty list from being indexed.
                for (int i = 0; i < count && LodData.Count > 0; i++)
                {
                    // Entries are taken in turn, wrapping back to zero at the end of the list.
                    float sqrdDistToObj = Vector3.SqrMagnitude(LodData[_nextIndex].LodBounds.ClosestPoint(GameCamera.camera.transform.position) - GameCamera.camera.transform.position);
                    CalculateLOD(sqrdDistToObj, LodData[_nextIndex]);
                    _nextIndex++;
                    if (_nextIndex >= LodData.Count)
                    {
                        _nextIndex = 0;
                    }
                }
            }
            lastPos = GameCamera.camera.transform.position;
        }
    }

    /// <summary>
    /// Applies a single threshold: below SqrdDistance a Low entry is switched to high resolution,
    /// and at or above it a High entry is switched to its LOD state. A call that finds the entry
    /// already in the wanted state does nothing, so evaluating an entry repeatedly is cheap. Both
    /// values compared are squared distances.
    /// </summary>
    private void CalculateLOD(float sqrdDistToObj, LodSystemData lodData)
    {
        if (sqrdDistToObj < lodData.SqrdDistance)
        {
            if (lodData.currentLODState == CurrentLODState.Low)
            {
                lodData.SetToHighRezState();
            }
        }
        else if (lodData.currentLODState == CurrentLODState.High)
        {
            lodData.SetToLODState();
        }
    }

    /// <summary>
    /// Draws, for each entry with ShowRadius set, a shape showing how far its range reaches beyond
    /// its bounds, where the range is Distance times the preset's multiRangeLOD.
    /// </summary>
    void OnDrawGizmos()
    {
        for (int i = 0; i < LodData.Count; i++)
        {
            if (LodData[i].ShowRadius && !hideAllGizmos)
            {
                // The gizmo colour is saved here and restored after drawing, so one entry's colour
                // does not carry over to later gizmos.
                Color cur = Gizmos.color;

                Gizmos.color = LodData[i].gizmoColor;
                if (distanceDebugMesh != null)
                {
                    // Rebuild only when the mesh is missing or the bounds size, distance or preset
                    // changed since the last build, since reshaping walks every triangle.
                    if (LodData[i].DebugMesh == null || LodData[i].LastBoundsSize != LodData[i].LodBounds.size || LodData[i].LastDistance != LodData[i].Distance || currentSettings != lastCurrentSettings)
                    {
                        // Instantiate copies the template so reshaping leaves the shared asset
                        // untouched; the copy is stored on the entry.
                        LodData[i].DebugMesh = Instantiate(distanceDebugMesh);
                        Vector3[] verts = LodData[i].DebugMesh.vertices;
                        // Indices of vertices already moved; a vertex shared by several submeshes
                        // keeps the transform of the first submesh that uses it and is not scaled
                        // or offset twice.
                        List<int> modVerts = new List<int>();
                        // The template is read as 26 submeshes, each reshaped by its own scale and
                        // offset chosen below.
                        for (int j = 0; j < 26; j++)
                        {
                            int[] triangles = LodData[i].DebugMesh.GetTriangles(j);
                            Vector3 offset = new Vector3();

                            Vector3 scale = new Vector3();
                            // Example with bounds size (2, 4, 2), Distance 10 and multiRangeLOD 1:
                            // piece 1 is scaled to (2, 4, 2) and moved 10 up; corner piece 13 is
                            // scaled by 20 on each axis and moved to (1, 2, 1); edge piece 14 is
                            // scaled to (2, 20, 20) and moved to (0, 2, 1).
                            switch (j)
                            {
                                // Pieces 0 to 5 are face pieces, scaled to the bounds size and
                                // pushed out by the range along down, up, forward, left, back and
                                // right.
                                case 0:
                                    scale = LodData[i].LodBounds.size;
                                    offset = Vector3.down * LodData[i].Distance * currentSettings.multiRangeLOD;
                                    break;
                                case 1:
                                    scale = LodData[i].LodBounds.size;
                                    offset = Vector3.up * LodData[i].Distance * currentSettings.multiRangeLOD;
                                    break;
                                case 2:
                                    scale = LodData[i].LodBounds.size;
                                    offset = Vector3.forward * LodData[i].Distance * currentSettings.multiRangeLOD;
                                    break;
                                case 3:
                                    scale = LodData[i].LodBounds.size;
                                    offset = Vector3.left * LodData[i].Distance * currentSettings.multiRangeLOD;
                                    break;
                                case 4:
                                    scale = LodData[i].LodBounds.size;
                                    offset = Vector3.back * LodData[i].Distance * currentSettings.multiRangeLOD;
                                    break;
                                case 5:
                                    scale = LodData[i].LodBounds.size;
                                    offset = Vector3.right * LodData[i].Distance * currentSettings.multiRangeLOD;
                                    break;
                                // Pieces 6 to 13 sit on the eight bounds corners, scaled uniformly
                                // by twice the range.
                                case 6:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, -LodData[i].LodBounds.size.y * 0.5f, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 7:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, -LodData[i].LodBounds.size.y * 0.5f, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 8:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, -LodData[i].LodBounds.size.y * 0.5f, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 9:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, -LodData[i].LodBounds.size.y * 0.5f, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 10:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, LodData[i].LodBounds.size.y * 0.5f, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 11:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, LodData[i].LodBounds.size.y * 0.5f, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 12:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, LodData[i].LodBounds.size.y * 0.5f, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 13:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, LodData[i].LodBounds.size.y * 0.5f, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                // Pieces 14 to 17 run along the four edges parallel to x, keeping
                                // the bounds width on x and twice the range on y and z.
                                case 14:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(LodData[i].LodBounds.size.x, scale.y, scale.z);
                                    offset = new Vector3(0, LodData[i].LodBounds.size.y * 0.5f, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 15:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(LodData[i].LodBounds.size.x, scale.y, scale.z);
                                    offset = new Vector3(0, LodData[i].LodBounds.size.y * 0.5f, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 16:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(LodData[i].LodBounds.size.x, scale.y, scale.z);
                                    offset = new Vector3(0, -LodData[i].LodBounds.size.y * 0.5f, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 17:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(LodData[i].LodBounds.size.x, scale.y, scale.z);
                                    offset = new Vector3(0, -LodData[i].LodBounds.size.y * 0.5f, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                // Pieces 18 to 21 run along the edges parallel to y, keeping the
                                // bounds height on y.
                                case 18:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, LodData[i].LodBounds.size.y, scale.z);
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, 0, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 19:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, LodData[i].LodBounds.size.y, scale.z);
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, 0, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 20:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, LodData[i].LodBounds.size.y, scale.z);
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, 0, -LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                case 21:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, LodData[i].LodBounds.size.y, scale.z);
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, 0, LodData[i].LodBounds.size.z * 0.5f);
                                    break;
                                // Pieces 22 to 25 run along the edges parallel to z, keeping the
                                // bounds depth on z.
                                case 22:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, scale.y, LodData[i].LodBounds.size.z);
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, LodData[i].LodBounds.size.y * 0.5f, 0);
                                    break;
                                case 23:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, scale.y, LodData[i].LodBounds.size.z);
                                    offset = new Vector3(LodData[i].LodBounds.size.x * 0.5f, -LodData[i].LodBounds.size.y * 0.5f, 0);
                                    break;
                                case 24:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, scale.y, LodData[i].LodBounds.size.z);
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, -LodData[i].LodBounds.size.y * 0.5f, 0);
                                    break;
                                case 25:
                                    scale = Vector3.one * LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;
                                    scale = new Vector3(scale.x, scale.y, LodData[i].LodBounds.size.z);
                                    offset = new Vector3(-LodData[i].LodBounds.size.x * 0.5f, LodData[i].LodBounds.size.y * 0.5f, 0);
                                    break;
                            }

                            // Triangles come in index triples; each vertex is scaled per axis
                            // first and then offset, all relative to the bounds centre where the
                            // mesh is drawn.
                            for (int k = 0; k < triangles.Length; k += 3)
                            {
                                for (int z = 0; z < 3; z++)
                                {
                                    if (!modVerts.Contains(triangles[k + z]))
                                    {
                                        Vector3 vertex = verts[triangles[k + z]];
                                        vertex = new Vector3(vertex.x * scale.x, vertex.y * scale.y, vertex.z * scale.z);
                                        vertex += offset;
                                        verts[triangles[k + z]] = vertex;
                                        modVerts.Add(triangles[k + z]);
                                    }
                                }
                            }
                        }
                        // Writing the array back is what changes the mesh; the size and distance
                        // are then recorded so the next pass can skip the rebuild.
                        LodData[i].DebugMesh.vertices = verts;
                        LodData[i].LastBoundsSize = LodData[i].LodBounds.size;
                        LodData[i].LastDistance = LodData[i].Distance;
                    }
                    // The mesh vertices are relative to the bounds centre, so it is drawn there
                    // with no rotation.
                    Gizmos.DrawMesh(LodData[i].DebugMesh, LodData[i].LodBounds.center);
                }
                else
                {
                    // Twice the range is added on each axis, so the cube reaches the range beyond
                    // every face; size (2, 4, 2) with range 10 gives a cube of (22, 24, 22).
                    float offset = LodData[i].Distance * currentSettings.multiRangeLOD * 2.0f;

                    // Just draw a big cube when no debug mesh is assigned.
                    Gizmos.DrawCube(LodData[i].LodBounds.center, LodData[i].LodBounds.size + new Vector3(offset, offset, offset));
                    // The wire outline is drawn over the filled cube at the same centre and size.
                    Gizmos.DrawWireCube(LodData[i].LodBounds.center, LodData[i].LodBounds.size + new Vector3(offset, offset, offset));
                }

                Gizmos.color = cur;
            }
        }
        // Recorded after all entries are drawn, so every entry shown on this pass sees the preset
        // change and rebuilds.
        if (currentSettings != lastCurrentSettings)
        {
            lastCurrentSettings = currentSettings;
        }
    }
}
