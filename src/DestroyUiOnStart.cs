using UnityEngine;




public class DestroyUiOnStart : MonoBehaviour

{

	

	// Use this for initialization

	void Start ()

	{
		// Keeps the object named "ui(Clone)" alive across scene loads.
		DontDestroyOnLoad (GameObject.Find ("ui(Clone)"));

	}

	

	// Update is called once per frame

	void Update()

	{

	

	}

}
