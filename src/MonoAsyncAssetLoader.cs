/*
 * Loads one Resources asset asynchronously on a coroutine. Each frame it copies the load progress
 * into the AsyncAsset given to Init, then stores the loaded asset in item and reports success or
 * failure to that source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonoAsyncAssetLoader : MonoBehaviour
{
    // Required source to pass result
    AsyncAsset _sourceObject;

    public UnityEngine.Object item { get; private set; }

    Action onSuccess;
    Action onFailed;
    
    public void Init(AsyncAsset source, string path)
    {
        _sourceObject = source;
        StartCoroutine(LoadItem(path));
    }

    IEnumerator LoadItem(string path)
    {
        ResourceRequest request = Resources.LoadAsync(path);
	    while (!request.isDone)
        {
            _sourceObject.progress = request.progress;
            yield return null;
	    }
        _sourceObject.progress = 1;

        item = request.asset;

        // A path that loads nothing leaves a null asset, which goes to LoadFailed.
        if (request.asset != null)
        {
            _sourceObject.LoadSuccess();
        }
        else
        {
            _sourceObject.LoadFailed();
        }
    }
}
