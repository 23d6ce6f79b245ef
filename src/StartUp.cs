using Seltalio.data;
using UnityEngine;

/// <summary>
/// The game's start: boots GameController once and puts the per-frame GameHandler into the scene.
/// Test scenes, the UI root and GameHandler call FakeStartUp themselves; every call after the first
/// returns at once, including the ones made while the boot is still running. Only the real start
/// (this component) then restores the saved game: its zone loads behind the title screen.
/// </summary>
public class StartUp : MonoBehaviour
{
	private static bool _started;

	void Awake()
	{
		FakeStartUp();
	}

	void Start()
	{
		Hero.Restore();
	}

	public static void FakeStartUp()
	{
		if (_started)
		{
			return;
		}

		_started = true;

		// GameHandler comes first: its Awake makes the GameCamera that the front screen places.
		if (FindObjectOfType<GameHandler>() == null)
		{
			GameObject handler = (GameObject) Instantiate(Resources.Load(GameHandler.SOURCE_PATH));
			handler.name = "GameHandler";
			handler.transform.parent = GameController.persistentRoot.transform;
		}

		// The online settings and the cloud come before the profile load, which may log out of the
		// cloud.
		OnlineData.Init();
		Cloud.Init();

		GameController.Initialize();
	}
}
