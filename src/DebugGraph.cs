/*
 * A single global float that any code can read or write.
 */
using UnityEngine;

public static class DebugGraph
{
    public static float value;
}
