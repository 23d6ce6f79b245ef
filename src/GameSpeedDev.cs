using UnityEngine;


/// <summary>
/// Sets the global time scale every frame. The range keeps it above zero, so the game never fully
/// pauses.
/// </summary>
public class GameSpeedDev : MonoBehaviour {

    [Range (0.02f,1.0f)]
    public float _gameSpeed = 1.0f;

	// Update is called once per frame
	void Update () {
        Time.timeScale = _gameSpeed;
    }
}
