/*
 * Wraps a single asset load and its callbacks. Each static Load creates a hidden GameObject, adds
 * a MonoAsyncAssetLoader to it, pairs that loader with a new AsyncAsset, and hands both the asset
 * and the path to the loader. When LoadSuccess or LoadFailed is called, it records the result,
 * destroys that GameObject, sets isDone and invokes whichever callback variants were assigned.
 */
using UnityEngine;

public class AsyncAsset
{
    public Object loadingObj;
    public Object item { get; private set; }
    public bool isDone = false;
    public float progress = 0;

    private MonoAsyncAssetLoader _loader;

    public AsyncAsset(MonoAsyncAssetLoader loader)
    {
        _loader = loader;
    }

    public System.Action<Object> onSuccess;
    public System.Action<Object, Object> onSuccess2;

    public static AsyncAsset Load(
        string path, 
        System.Action<Object> callbackOnSuccess, 
        System.Action callbackOnFailed)
    {
        var gameObj = new GameObject("_assetload");
        // Keeps the temporary loader object from being saved with the scene.
        gameObj.hideFlags = HideFlags.DontSave;
        MonoAsyncAssetLoader mono = gameObj.AddComponent<MonoAsyncAssetLoader>();
        AsyncAsset asset = new AsyncAsset(mono);
        asset.onSuccess = callbackOnSuccess;
        asset.onFailed = callbackOnFailed;
        mono.Init(asset, path);
        return asset;
    }

    /// <summary>
    /// This variant passes loadingObj through to both callbacks, so a caller can tell which request
    /// a result belongs to.
    /// </summary>
    public static AsyncAsset Load(
        Object loadingObj,
        string path, 
        System.Action<Object, Object> callbackOnSuccess, 
        System.Action<Object> callbackOnFailed)
    {
        var gameObj = new GameObject("_assetload");
        gameObj.hideFlags = HideFlags.DontSave;
        MonoAsyncAssetLoader mono = gameObj.AddComponent<MonoAsyncAssetLoader>();
        AsyncAsset asset = new AsyncAsset(mono);
        asset.onSuccess2 = callbackOnSuccess;
        asset.onFailed2 = callbackOnFailed;
        asset.loadingObj = loadingObj;
        mono.Init(asset, path);
        return asset;
    }


    public void LoadSuccess()
    {
        item = _loader.item;

        // The item is copied first because the loader is destroyed immediately afterwards.
        Object.DestroyImmediate(_loader.gameObject);

        this.isDone = true;

        if (this.onSuccess != null)
            this.onSuccess(this.item);
        if (this.onSuccess2 != null)
            this.onSuccess2(this.loadingObj, this.item);
    }

    public System.Action onFailed;
    public System.Action<Object> onFailed2;
    public void LoadFailed()
    {
        // On failure, item stays null for callers that poll isDone.
        item = null;

        Object.DestroyImmediate(_loader.gameObject);

        this.isDone = true;
        if (this.onFailed != null)
            this.onFailed();

        if (this.onFailed2 != null)
            this.onFailed2(this.loadingObj);
    }
}
