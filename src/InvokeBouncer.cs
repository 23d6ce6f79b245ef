/*
 * Runs a callback after a delay through a coroutine on a lazily created component attached to the
 * object named _persistentRoot; GetInstance returns null while that object is missing.
 */
using System;
using System.Collections;
using UnityEngine;

public class InvokeBouncer : MonoBehaviour
{
    private static InvokeBouncer ourInstance;

    private float delayValue;
    private Action callbackValue;

    public static InvokeBouncer GetInstance()
    {
        if (ourInstance == null) {
            var persistentRoot = GameObject.Find("_persistentRoot");
            if (persistentRoot != null) {
                ourInstance = persistentRoot.AddComponent<InvokeBouncer>();
            }
        }
        return ourInstance;
    }

    public void InvokeDelayed(float delay, Action callback)
    {
        delayValue = delay;
        callbackValue = callback;
        StartCoroutine("Invoke");
    }

    private IEnumerator Invoke()
    {
        // StartCoroutine runs the body up to the first yield immediately, so the shared fields are
        // copied before another InvokeDelayed call can overwrite them.
        float delay = delayValue;
        Action callback = callbackValue;
        callbackValue = null;
        yield return new WaitForSeconds(delay);
        if (callback != null) {
            callback();    
        }
        yield return null;
    }
}
