/*
 * Static extension helpers for Unity objects and strings cover layer assignment and name lookup
 * over transform hierarchies, a substring search with a first-occurrence remover built on it,
 * digit extraction, destroy wrappers, clamping a point onto a segment and a memory-gated asset
 * unload. Remove depends on Find for the match position. Both tree searches recurse through
 * children in index order, so the first pre-order match wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteVan
{
    public static class RZExtensions
    {
        /// <summary>
        /// The skip list is checked against each object's current layer, so a skipped object keeps
        /// its layer but its children are still visited.
        /// </summary>
        public static void SetLayerRecursively(this GameObject gameObject, int layer, params int[] skipplayers)
        {
            bool found = false;
            for (int i = 0; i < skipplayers.Length; i++) {
                if (skipplayers[i] == gameObject.layer) {
                    found = true;
                }
            }
            if (!found) {
                gameObject.layer = layer;   
            }
            foreach (Transform child in gameObject.transform) {
                SetLayerRecursively(child.gameObject, layer, skipplayers);
            }
        }

        /// <summary>
        /// Checks the root itself first, then each child subtree, and returns the first
        /// case-sensitive match or null.
        /// </summary>
        public static Transform FindInChildren(this Transform root, string name)
        {
            if (root.name == name) {
                return root;
            }

            for (int i = 0; i < root.childCount; i++) {
                Transform child = root.GetChild(i);
                Transform ret = FindInChildren(child, name);
                if (ret != null) {
                    return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Slot i receives the first transform in pre-order named names[i], and filled slots are
        /// never overwritten. It returns true as soon as no slot is null, and false after walking
        /// the whole tree with a slot still empty.
        /// </summary>
        public static bool FindInChildren(this Transform root, System.Collections.Generic.List<string> names, ref System.Collections.Generic.List<Transform> returnValues, bool ignoreCase = false)
        {
            //Init variable
            int namesCount = names.Count;
            // Pads the list to one slot per name; slots that are already non-null on entry count
            // as found.
            while (returnValues.Count < namesCount) {
                returnValues.Add(null);
            }

            string rootName = root.name;

            //Check if correct
            for (int i = 0; i < namesCount; i++) {
                if (returnValues[i] == null) {
                    // Matching continues after a hit, so a name listed twice fills both slots from
                    // one transform.
                    if (names[i].Equals(rootName, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) {
                        returnValues[i] = root;

                        bool found = false;
                        for (int j = 0; j < namesCount; j++) {
                            if (returnValues[j] == null) {
                                found = true;
                                break;
                            }
                        }

                        if (!found) {
                            return true;
                        }
                    }
                }
            }

            //Check children
            for (int i = 0; i < root.childCount; i++) {
                Transform child = root.GetChild(i);
                if (FindInChildren(child, names, ref returnValues, ignoreCase)) {
                    return true;
                }
            }

            return false;
        }

        public static int Find(this string baseString, string removeSection)
        {
            if (!string.IsNullOrEmpty(baseString) &&
                !string.IsNullOrEmpty(removeSection)) {
                // The bound keeps baseString[i + j] in range: for "abcde" and "cd" it is 4, so i
                // runs 0 to 3 and the method returns 2; null or empty input gives -1.
                for (int i = 0; i < baseString.Length - (removeSection.Length-1); i++) {
                    if (baseString[i] == removeSection[0]) {
                        bool badString = true;
                        for (int j = 1; j < removeSection.Length; j++) {
                            if (baseString[i + j] != removeSection[j]) {
                                badString = false;
                                break;
                            }
                        }

                        if (badString) {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes the first occurrence only. The inner call binds to the built-in
        /// string.Remove(int, int), since instance methods win over extensions.
        /// </summary>
        public static string Remove(this string baseString, string removeSection)
        {
            if (!string.IsNullOrEmpty(baseString) && 
                !string.IsNullOrEmpty(removeSection)) {
                var pos = Find(baseString, removeSection);
                if (pos != -1) {
                    baseString = baseString.Remove(pos, removeSection.Length);
                }
            }
            return baseString;
        }

        /// <summary>
        /// Joins every digit anywhere in the text and skips everything else, minus signs included:
        /// "a1-b2" gives 12 and true, and no digits gives 0 and false.
        /// </summary>
        public static bool GetInt(this string baseString, out int returnValue)
        {
            returnValue = 0;
            bool returnBool = false;
            for (int i = 0; i < baseString.Length; i++) {
                if (baseString[i] >= '0' && baseString[i] <= '9') {
                    returnValue = returnValue * 10;
                    returnValue = returnValue + (baseString[i] - '0');
                    returnBool = true;
                }
            }
            return returnBool;
        }

        public static void DestroyThis(this GameObject thisValue)
        {
            GameObject.Destroy(thisValue);
            thisValue = null;
        }
        public static void SetUpdateOffscreen(this GameObject thisValue, bool setValue)
        {
        }

        public static void DestroyThis(this Component thisValue)
        {
            GameObject.Destroy(thisValue);
            thisValue = null;
        }

        public static void SetActiveTest(this GameObject thisvalue, bool activeValue)
        {
            thisvalue.SetActive(activeValue);
        }

        /// <summary>
        /// Clamps the point's projection onto the segment: the cosine from Dot times the distance
        /// to the start is the length along the segment.
        /// </summary>
        public static Vector3 GetClosestPoint(this Vector3 thisPoint, Vector3 aStartPoint, Vector3 aEndPoint)
        {
            Vector3 directionToLine = aEndPoint - aStartPoint;
            Vector3 startPointToCheck = thisPoint - aStartPoint;

            Vector3 directionVectorToLineNorm = directionToLine.normalized;
            float distanceFromLine = directionToLine.magnitude;
            float distanceToStartPoint = startPointToCheck.magnitude;

            //Dot is a vector math function that return similarity between to direction vectors
            //value between 1 and -1
            float dot = Vector3.Dot(directionToLine.normalized, startPointToCheck.normalized);

            // Points behind the start return the start. So does a zero-length segment or a point
            // on the start, where normalized yields a zero vector and dot is 0.
            if (dot <= 0) {
                return aStartPoint;
            }
            if (dot * distanceToStartPoint > distanceFromLine) {
                return aEndPoint;
            }
            // Example: start (0,0,0), end (10,0,0) and point (3,4,0) give dot 0.6 times 5 = 3,
            // which is within 10, so the result is (3,0,0).
            return aStartPoint + directionVectorToLineNorm * dot * distanceToStartPoint;
        }

        public static void UnloadUnusedAssetsOnLowEnd()
        {
            // systemMemorySize is in megabytes, so only devices reporting under 2000 MB start the
            // unload.
            if (SystemInfo.systemMemorySize < 2000)
            {
                Resources.UnloadUnusedAssets();   
            }
        }
    }
}
