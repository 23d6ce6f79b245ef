/*
 * Start and stop timing hooks keyed by function name; both bodies are empty.
 */
using UnityEngine;

internal class GeneralDebuger
{
    public static void StartDebugTime(string functionName)
    {
    }

    public static void StopDebugTime(string functionName)
    {
    }
}
