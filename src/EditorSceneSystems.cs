/*
 * Holds a system-type setting and a lights node reference; NewBakeCompleted only logs a message.
 */
using UnityEngine;

public class EditorSceneSystems : MonoBehaviour
{

    public SystemTypeActive systemTypeActive;
    public GameObject lightsNode;

    void Start()
    {

    }

    void Update()
    {
    }

    public void NewBakeCompleted()
    {
        Debug.Log("Bake Completed");
    }
}
