/*
 * Loads hero gear prefabs and materials by index from path lists kept in a ScriptableObject read
 * from Resources. The package property loads the asset once and makes sure there are two loader
 * slots, one for armor meshes and one for shadow meshes. A mesh request queues its callbacks on
 * its slot, and only the first request while the slot is idle starts a load. That load is
 * synchronous through Resources outside play mode or for UI and cinematic placement, and goes
 * through AsyncAsset otherwise. The done and failed handlers clear the queues and call the
 * matching callbacks. Each success callback gets its own instantiated copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using DorteVan;
using Seltalio.data;

using UnityEngine;

namespace Seltalio.UI
{
public class GearAssets : ScriptableObject
{
    public const string PATH = "Data/HeroGearAssets";

    /// <summary>
    /// Chooses the lists and the loading mode. UI uses the UI material lists and synchronous mesh
    /// loads. Ingame uses the ingame lists and async mesh loads in play mode. Cinematic reads the
    /// ingame lists but loads meshes synchronously.
    /// </summary>
    public enum Placement
    {
        UI,
        Ingame,
        Cinematic
    };

    /// <summary>
    /// Values index the loading list: ARMOR_LOADER is slot 0 and SHADOW_LOADER is slot 1.
    /// </summary>
    private enum LoadingDefines
    {
        ARMOR_LOADER,
        SHADOW_LOADER
    }

    /// <summary>
    /// The last armor index requested, -1 by default. Together with a cached prefab, it lets a
    /// repeated request hand back oldMesh.
    /// </summary>
    public int armorLevel = -1;
    public List<AssetObject> armorMaterials = new List<AssetObject>(0);
    public List<AssetObject> armorMaterialsIngame = new List<AssetObject>(0);
    public List<AssetObject> swordMaterials = new List<AssetObject>(0);
    public List<AssetObject> swordMaterialsIngame = new List<AssetObject>(0);
    /// <summary>
    /// Mesh paths go through Remove(".prefab") and Remove("Assets/Resources/") before loading.
    /// Material paths are used as stored.
    /// </summary>
    public List<AssetObject> armors = new List<AssetObject>(0);
    public List<AssetObject> cinematicArmors = new List<AssetObject>(0);
    public List<AssetObject> shadowMeshes = new List<AssetObject>(0);

    [Serializable]
    public struct AssetObject
    {
        public string name;
        public string path;
    }

    /// <summary>
    /// Runtime-only state that isn't saved with the asset. package tops it up to two entries after
    /// loading the asset.
    /// </summary>
    [NonSerialized]
    private List<GearAssetsLoader> loading = new List<GearAssetsLoader>();


    /// <summary>
    /// Per-slot state: whether a load is in flight, the last loaded prefab, and parallel queues.
    /// Each queued request adds one entry to both lists, even a null fail callback.
    /// </summary>
    public class GearAssetsLoader
    {
        public int                                  isLoadingId = 0;
        public bool                             isLoading = false;
        public GameObject                       loadedMesh = null;

        public List<Action<UnityEngine.Object>> armorSuccessCallbacks = new List<Action<UnityEngine.Object>>();
        public List<Action>                     armorFailCallbacks = new List<Action>();
    }


    private static GearAssets _package;

    public static GearAssets package
    {
        get
        {
            if (_package == null)
            {
                _package = Resources.Load(PATH) as GearAssets;
                while (_package.loading.Count < 2) _package.loading.Add(new GearAssetsLoader());
            }
            return _package;
        }
    }

    public static void Save()
    {
    }

    /// <summary>
    /// Caches the prefab and clears isLoading, then copies and empties the queues before calling
    /// them. Callbacks added during the calls are neither run nor cleared by this pass. Each
    /// callback receives a separate Instantiate of the prefab.
    /// </summary>
    private static void DoneLoadingMesh(UnityEngine.Object loaded)
    {
        GearAssetsLoader loader = package.loading[(int)LoadingDefines.ARMOR_LOADER];
        loaded = loaded;
        loader.loadedMesh = loaded as GameObject;
        loader.isLoading = false;
        List<Action<UnityEngine.Object>> callbackSuccess = new List<Action<UnityEngine.Object>>();
        callbackSuccess.AddRange(loader.armorSuccessCallbacks);
        loader.armorSuccessCallbacks.Clear();
        loader.armorFailCallbacks.Clear();
        for (int i = 0; i < callbackSuccess.Count; i++)
        {
            if (callbackSuccess[i] != null)
            {
                callbackSuccess[i](UnityEngine.Object.Instantiate(loaded));
            }
        }
    }

    /// <summary>
    /// Uses the same copy-then-clear order as the success path. Only the fail callbacks run, and
    /// queued success callbacks are dropped.
    /// </summary>
    private static void FailedLoadingMesh()
    {
        GearAssetsLoader loader = package.loading[(int)LoadingDefines.ARMOR_LOADER];
        loader.isLoading = false;
        List<Action> callbackFailed = new List<Action>();
        callbackFailed.AddRange(loader.armorFailCallbacks);
        loader.armorSuccessCallbacks.Clear();
        loader.armorFailCallbacks.Clear();
        for (int i = 0; i < callbackFailed.Count; i++)
        {
            if (callbackFailed[i] != null)
            {
                callbackFailed[i]();
            } 
        }

    }

    private static void DoneLoadingShadowMesh(UnityEngine.Object loaded)
    {
        GearAssetsLoader loader = package.loading[(int)LoadingDefines.SHADOW_LOADER];
        // The loaded shadow mesh is cached, and each callback gets its own copy of it.
        loader.loadedMesh = loaded as GameObject;
        loader.isLoading = false;
        // Runs the callbacks from the live list and clears both queues only after the loop.
        for (int i = 0; i < loader.armorSuccessCallbacks.Count; i++)
        {
            if (loader.armorSuccessCallbacks[i] != null)
            {
                loader.armorSuccessCallbacks[i](UnityEngine.Object.Instantiate(loaded));
            }
        }
        loader.armorFailCallbacks.Clear();
        loader.armorSuccessCallbacks.Clear();
    }

    private static void FailedLoadingShadowMesh()
    {
        // As on the armor path, isLoading is reset here, so later shadow requests start a new load.
        GearAssetsLoader loader = package.loading[(int)LoadingDefines.SHADOW_LOADER];
        loader.isLoading = false;
        // Only the fail callbacks run. Queued success callbacks are discarded by the clears below.
        for (int i = 0; i < loader.armorFailCallbacks.Count; i++)
        {
            if (loader.armorFailCallbacks[i] != null)
            {
                loader.armorFailCallbacks[i]();
            }
        }
        loader.armorFailCallbacks.Clear();
        loader.armorSuccessCallbacks.Clear();

    }

    /// <summary>
    /// Shared body for armor and shadow requests. For the Armor type only, a cached prefab can be
    /// handed back without loading, as checked below. Otherwise the cache is dropped, the index is
    /// validated, and the request is queued or rejected.
    /// </summary>
    private static void LoadAsyncMeshInternal(LoadingDefines define, GameObject oldMesh, int arrayIndex, GearType type, Placement placement, Action<UnityEngine.Object> callbackSuccess, Action callbackFailed, bool isCinematic = false)
    {
        GearAssetsLoader loader = package.loading[(int)define];
        GameObject returnValue = null;
        switch (type)
        {
            case GearType.Armor:
                // Example: armorLevel is 3, the request is for 3, and oldMesh's
                // SkinnedMeshRenderer shares its sharedMesh with the cached prefab's. oldMesh is
                // returned as is. A request for 4 goes on to load.
                if (package.armorLevel == arrayIndex && loader.loadedMesh != null)
                {
                    SkinnedMeshRenderer loadedRenderer = null;
                    SkinnedMeshRenderer targetRenderer = null;
                    if (loader.loadedMesh.gameObject != null)
                    {
                        loadedRenderer = loader.loadedMesh.gameObject.GetComponent<SkinnedMeshRenderer>();
                        if (oldMesh != null)
                        {
                            targetRenderer = oldMesh.gameObject.GetComponent<SkinnedMeshRenderer>();
                        }
                        if (loadedRenderer != null && targetRenderer != null && loadedRenderer.sharedMesh == targetRenderer.sharedMesh)
                        {
                            returnValue = oldMesh;
                        }
                    }
                }
                break;
        }

        if (returnValue != null)
        {
            if (callbackSuccess != null)
            {
                callbackSuccess(returnValue);
            }
            return;
        }
        // Any request that isn't reused drops the cached prefab, so only the most recent load can
        // be reused.
        if (loader.loadedMesh != null) loader.loadedMesh = null;


        bool valid = false;
        if (define == LoadingDefines.ARMOR_LOADER)
        {
            // Armor indexes are checked against the cinematic or the normal list. armorLevel
            // records the index even when it is out of range.
            valid = arrayIndex < (isCinematic ? package.cinematicArmors.Count : package.armors.Count);
            package.armorLevel = arrayIndex;

        }
        else if (define == LoadingDefines.SHADOW_LOADER)
        {
            // Shadow requests always use entry 0, whatever index was passed.
            arrayIndex = 0;
            valid = arrayIndex < package.shadowMeshes.Count;
        }

        if (valid && arrayIndex >= 0)
        {
            // Clearing here lets a request start a synchronous load even if an earlier load left
            // the flag set.
            if (!Application.isPlaying) loader.isLoading = false;

            // With no success callback, nothing is queued or loaded and no fail callback runs.
            if (callbackSuccess != null)
            {
                loader.armorSuccessCallbacks.Add(callbackSuccess);
                loader.armorFailCallbacks.Add(callbackFailed);
                // Only the first request while the slot is idle starts a load. Later ones wait in
                // the queues and are answered together by the handlers with the prefab of the load
                // in flight.
                if (!loader.isLoading)
                {
                    loader.isLoading = true;
                    string path = string.Empty;
                    Action<UnityEngine.Object> onSuccess = null;
                    Action onFailed = null;

                    switch (define)
                    {
                        case LoadingDefines.ARMOR_LOADER:
                            {
                                onSuccess = DoneLoadingMesh;
                                onFailed = FailedLoadingMesh;
                                path = isCinematic ? package.cinematicArmors[arrayIndex].path : package.armors[arrayIndex].path;
                                path = path.Remove(".prefab").Remove("Assets/Resources/");
                            }
                            break;
                        case LoadingDefines.SHADOW_LOADER:
                            {
                                onSuccess = DoneLoadingShadowMesh;
                                onFailed = FailedLoadingShadowMesh;
                                path = package.shadowMeshes[arrayIndex].path.Remove(".prefab").Remove("Assets/Resources/");
                            }
                            break;

                    }

                    // On this path the handler runs before the call returns, so the callbacks run
                    // inside this request.
                    if (!Application.isPlaying || placement == Placement.UI || placement == Placement.Cinematic)
                    {
                        var loaded = Resources.Load(path);
                        if (loaded != null) onSuccess(loaded);
                        else onFailed();
                    }
                    else
                    {
                        AsyncAsset.Load(path, onSuccess, onFailed);
                    }
                }
            }
        }
        else
        {
            // An out-of-range or negative index runs only the fail callback.
            if (callbackFailed != null)
            {
                MiscExtensions.SafeInvoke(callbackFailed);
            } 
        }
    }

    public static void LoadAsyncShadowMesh(int arrayIndex, GameObject oldMesh, GearType type, Placement placement, Action<UnityEngine.Object> callbackSuccess, Action callbackFailed)
    {
        LoadAsyncMeshInternal(LoadingDefines.SHADOW_LOADER, oldMesh, arrayIndex, type, placement, callbackSuccess, callbackFailed);
    }

    public static void LoadAsyncMesh(int arrayIndex, GameObject oldMesh, GearType type, Placement placement, Action<UnityEngine.Object> callbackSuccess, Action callbackFailed, bool isCinematic = false)
    {
        LoadAsyncMeshInternal(LoadingDefines.ARMOR_LOADER, oldMesh, arrayIndex, type, placement, callbackSuccess, callbackFailed, isCinematic);
    }

    /// <summary>
    /// Helmets share the armor lists, and Cinematic uses the ingame lists. Materials always go
    /// through AsyncAsset with the stored path, without queuing or caching. An unknown type or an
    /// index that ValidIndex rejects reports failure instead.
    /// </summary>
    public static void LoadAsyncMaterial(int arrayIndex, GearType type, Placement placement, Action<UnityEngine.Object> callbackSuccess, Action callbackFailed = null)
    {
        List<AssetObject> select = null;
        switch (type)
        {
            case GearType.Armor:
            case GearType.Helmet:
                if (placement == Placement.UI) select = package.armorMaterials;
                else if (placement == Placement.Ingame) select = package.armorMaterialsIngame;
                else if (placement == Placement.Cinematic) select = package.armorMaterialsIngame;
                break;

            case GearType.Sword:
                if (placement == Placement.UI) select = package.swordMaterials;
                else if (placement == Placement.Ingame) select = package.swordMaterialsIngame;
                else if (placement == Placement.Cinematic) select = package.swordMaterialsIngame;
                break;

            default:
                break;
        }

        if (select != null && select.ValidIndex(arrayIndex))
        {
            AsyncAsset.Load(select[arrayIndex].path, callbackSuccess, callbackFailed);
        }
        else
        {
            MiscExtensions.SafeInvoke(callbackFailed);
        }
    }

    /// <summary>
    /// Uses an ordinal, case-sensitive match on material names only. The armor, cinematic and
    /// shadow mesh lists aren't searched.
    /// </summary>
    public static bool Contains(string name, Placement placement)
    {
        switch (placement)
        {
            case Placement.UI:
                return ContainsName(ref package.armorMaterials, name) || ContainsName(ref package.swordMaterials, name);

            case Placement.Ingame:
                return ContainsName(ref package.armorMaterialsIngame, name) ||
                       ContainsName(ref package.swordMaterialsIngame, name);

            case Placement.Cinematic:
                return ContainsName(ref package.armorMaterialsIngame, name) ||
                       ContainsName(ref package.swordMaterialsIngame, name);

            default:
                return false;
        }
    }

    /// <summary>
    /// Chooses lists the same way as LoadAsyncMaterial, so valid material indexes run from 0 to
    /// Count - 1. Other gear types give 0.
    /// </summary>
    public static int Count(GearType type, Placement placement)
    {
        switch (type)
        {
            case GearType.Armor:
            case GearType.Helmet:
                switch (placement)
                {
                    case Placement.UI:
                        return package.armorMaterials.Count;
                    case Placement.Ingame:
                        return package.armorMaterialsIngame.Count;
                    case Placement.Cinematic:
                        return package.armorMaterialsIngame.Count;
                    default:
                        break;
                }
                break;

            case GearType.Sword:
                switch (placement)
                {
                    case Placement.UI:
                        return package.swordMaterials.Count;
                    case Placement.Ingame:
                        return package.swordMaterialsIngame.Count;
                    case Placement.Cinematic:
                        return package.swordMaterialsIngame.Count;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        return 0;
    }

    /// <summary>
    /// Loads the first entry whose name matches ordinally, synchronously by its stored path.
    /// Returns null when no name matches.
    /// </summary>
    private static UnityEngine.Object FindByName(ref List<AssetObject> assetlist, string name)
    {
        for (int i = 0; i < assetlist.Count; ++i)
            if (assetlist[i].name.Equals(name, StringComparison.Ordinal))
                return Resources.Load<UnityEngine.Object>(assetlist[i].path);
        return null;
    }

    /// <summary>
    /// No bounds check, so i must be a valid index into assetlist.
    /// </summary>
    private static UnityEngine.Object LoadIndex(ref List<AssetObject> assetlist, int i)
    {
        return Resources.Load<UnityEngine.Object>(assetlist[i].path);
    }

    private static bool ContainsName(ref List<AssetObject> assetlist, string name)
    {
        for (int i = 0; i < assetlist.Count; ++i)
            if (assetlist[i].name.Equals(name, StringComparison.Ordinal))
                return true;
        return false;
    }
}
}
