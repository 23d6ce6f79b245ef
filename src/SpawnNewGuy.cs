using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Test button that loads a scene by name.
/// </summary>
public class SpawnNewGuy : MonoBehaviour {
    public GameObject newGuy;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "SpawnNew Guy"))
        {
            // The scene must be in the build settings for LoadScene by name to find it.
            SceneManager.LoadScene("Selnonia Mesh Spliting Test Scene");
        }
    }



}
