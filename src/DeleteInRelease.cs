/*
 * Delete immediately destroys the game objects of the listed transforms. It then destroys every
 * object holding a component of each named type, and finally destroys its own game object. Null
 * entries are skipped.
 */
using UnityEngine;

public class DeleteInRelease : MonoBehaviour {

    public Transform[] deletes;
    public string[] types;

	public void Delete () {
        if (deletes != null)
        {
            for (int i = 0; i < deletes.Length; i++)
            {
                if (deletes[i] != null)
                {
                    DestroyImmediate(deletes[i].gameObject);
                }
            }
        }

        if (types != null)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i] != null)
                {
                    // Type.GetType resolves only names it can find from the string alone;
                    // unresolved names are skipped.
                    System.Type t = System.Type.GetType(types[i]);
                    if (t != null)
                    {
                        Debug.Log(t.Name);

                        Object[] monos = FindObjectsOfType(t);
                        for (int j = 0; j < monos.Length; j++)
                        {
                            // FindObjectsOfType can return non-component objects; only components
                            // have a game object to destroy.
                            if (monos[j] != null && monos[j] is Component)
                            {
                                DestroyImmediate(((Component)monos[j]).gameObject);
                            }
                        }
                    }
                }
            }
        }

        DestroyImmediate(gameObject);
	}
}
