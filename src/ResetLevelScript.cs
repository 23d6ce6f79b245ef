using UnityEngine;

public class ResetLevelScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		// Reloads the active scene by name, a full restart of the level from its start state.
		if(GUI.Button(new Rect(0,0,100,100),"Restart"))
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
	}
}
