using UnityEngine;


public class LoadingTime : MonoBehaviour 
{
	private float _StartupTime2=0;
	private float _FinishedLoadingTime2=0;
	
	private float _StartupTime3=0;
	private float _FinishedLoadingTime3=0;
	public int Index = 0;
	
	private float LoadTime2=0;
	private float LoadTime3=0;
	
	GameObject _temp = null;
    GameObject _temp2 = null;
    GameObject _temp3 = null;
    // Use this for initialization
    void Start()
    {
		
        //Measure how long it takes to load a standard enemy.
        _StartupTime3 = Time.realtimeSinceStartup;

        // The timing covers both Resources.Load and Instantiate, in real unscaled time. The enemy
        // is measured first, so one-time load costs fall on it.
        _temp3 = Instantiate((GameObject)UnityEngine.Resources.Load("DorteVan/Prefabs/Minions/EnemyBlocker"), Vector3.zero, Quaternion.identity);

        _FinishedLoadingTime3 = Time.realtimeSinceStartup;

        LoadTime3 = _FinishedLoadingTime3 - _StartupTime3;

        //Measure how long it takes to load a level prefab.

        _StartupTime2 = Time.realtimeSinceStartup;

        _temp2 = Instantiate((GameObject)UnityEngine.Resources.Load("Scenes/LevelPrefabs/ZoneLiveTest01a"), Vector3.zero, Quaternion.identity);

        _FinishedLoadingTime2 = Time.realtimeSinceStartup;

        LoadTime2 = _FinishedLoadingTime2 - _StartupTime2;

        // Clears cached asset bundles after the timings have been taken.
        Caching.CleanCache();
    }
	
	// Update is called once per frame
	void Update () 
	{
		
		
	}
	
	void OnGUI()
	{
		// Reads the instance names, so both loads in Start must have succeeded.
		GUI.Label(new Rect(50, 150, 100, 100), "Time to load "+_temp2.name+": " + LoadTime2);

		GUI.Label(new Rect(50, 250, 100, 100), "Time to load "+_temp3.name+": " + LoadTime3);


	}
}
