/*
 * Calls transformUpdateAction with this object's transform every frame, including in edit mode.
 */
using UnityEngine;
using Seltalio.Common.Extensions;
using System;

[ExecuteInEditMode]
public class TransformUpdater : MonoBehaviour {

    public Action<Transform> transformUpdateAction;

    void Update() {
        transformUpdateAction.SafeInvoke(transform);
	}
}
