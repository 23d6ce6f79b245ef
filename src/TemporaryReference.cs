/*
 * Creates a placeholder named "tempObject" that attaches itself under a named scene object. The
 * name lookup is deferred to the finder's first Update, not done when the placeholder is
 * requested.
 */
using UnityEngine;

public static class TemporaryReference
{
    public static GameObject RequestGameObject(string gameObjectName)
    {
        GameObject tempObject = new GameObject("tempObject", typeof(TemporaryReferenceFinder));
        TemporaryReferenceFinder reference = tempObject.GetComponent<TemporaryReferenceFinder>();
        reference.findGameObject = gameObjectName;
        return tempObject;
    }
}

public class TemporaryReferenceFinder : MonoBehaviour
{
    public string findGameObject = string.Empty;
    void Update()
    {
        // An empty name skips the search, and the component is disabled either way, so the lookup
        // runs once.
        if (!string.IsNullOrEmpty(findGameObject))
        {
            GameObject foundObject = GameObject.Find(findGameObject);
            if (foundObject != null)
                transform.parent = foundObject.transform;
            else
                Log.Error("TemporaryReferenceFinder: GameObject was not found \"" + findGameObject + "\"", null);
        }

        enabled = false;
    }
}
