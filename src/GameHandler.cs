/*
 * Drives the game each frame. The single surviving instance updates input, time events and combat
 * slice effects, and ends the loading screen. Loading ends either when the movement object reports
 * it was placed or when a frame countdown runs out. Awake keeps the first instance and starts the
 * camera, input and a fade from black. Start then runs a one-time setup that creates a combat
 * controller child if none exists. After every scene load and at setup, the scene name decides
 * whether the shared cache counts as upper world.
 */
using DorteVan;
using DorteVan.Utility;
using UnityEngine;

public class GameHandler : MonoBehaviour 
{	
	public float SliceValue;				
	public bool EnemyAiPaused = false;
	public float Difficulty;
	
	public static GameHandler GetInstance
	{
		get
		{
			// With no awake instance, this returns the component on the prefab asset loaded from
			// Resources, which is not instantiated, or null if the asset is absent.
			if(_instance == null) 
			{
                GameObject handlerPrefab = Resources.Load(SOURCE_PATH) as GameObject;
                if (handlerPrefab == null) 
				{
					return null;
				}
                _instance = handlerPrefab.GetComponent<GameHandler>();
			}
			return _instance;
		}
	}

	public const string SOURCE_PATH = "Data/GameHandler";
    private static GameHandler _instance;	

	private bool _hasBeenInited;

	private PlayerStatus playerStatus;
	private TimeHandler timeHandler;

    /// <summary>
    /// Frame countdown; -1 means it is off. It is checked only while hasStartedLoading is false. A
    /// value of 1 becomes 0 on the next frame and -1 on the frame after, which ends loading then.
    /// </summary>
    public int StopLoadingNextFrame = -1;

    /// <summary>
    /// Starts true, so the first frames wait for the movement object to be placed before loading
    /// ends.
    /// </summary>
    public bool hasStartedLoading = true;

    private void Awake() 
	{
		// A duplicate is destroyed only while the stored instance still has a live GameObject;
		// otherwise the newcomer takes over.
		if (_instance != null && _instance != this && _instance.gameObject != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;


		GameCamera.Init();

	    Singleton<InputManager>.GetInstance.Start();

		UIInterface.FadeFromColor(Color.black, 2, true, null);
	}

	private void Start()
	{
		// Only the kept instance runs setup, so a duplicate never repeats it.
		if(_instance == this)
		{
			SetupGameHandler();
		}
	}

	private void OnLevelWasLoaded()
	{
		// Clearing the placed flag makes Update wait for a fresh placement in the new scene before
		// it ends loading.
		if (LiMov2.GetInstance() != null)
		{
			LiMov2.GetInstance().hasBeenPlaced = false;
		}

		hasStartedLoading = true;

	    string currentLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // These seven scene names count as not upper world. The list must match the one in
        // SetupGameHandler.
        if (currentLevel == "DungeonLava" || currentLevel == "DungeonRuin" || currentLevel == "DungeonLiveTestNewAngel" || currentLevel == "CombatEffectsTestScene" || currentLevel == "EnemyTweakScene" || currentLevel == "CombatTestScene" || currentLevel == "CombatWandererTestScene")
        {
            Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld = false;
        }
        else
        {
            Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld = true;
        }
	}

	public void OnDisable()
	{
		// playerStatus is assigned only by SetupGameHandler, so it is null before setup runs.
		if (this.playerStatus != null)
		{	
			this.playerStatus.OnDisable();
		}
	}

	private void Update()
	{
        if (hasStartedLoading)
        {
            // The placed flag is consumed here, so one placement ends loading only once.
            if (LiMov2.GetInstance() != null && LiMov2.GetInstance().hasBeenPlaced)
            {
                hasStartedLoading = false;
                LiMov2.GetInstance().hasBeenPlaced = false;
                UIInterface.EndLoading();
            }
        }
        else if (StopLoadingNextFrame >= 0)
        {
            StopLoadingNextFrame--;
            if (StopLoadingNextFrame < 0)
            {
                hasStartedLoading = false;
                UIInterface.EndLoading();
            }
        }

        TimeEventHandler.GetInstance().Update();

        Singleton<InputManager>.GetInstance.Update();

		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
            ComboManager.GetInstance().Update();

			// While SliceValue is nonzero, the effect plays every combat frame. It is placed 1.7
			// units above the enemy plus one unit along the forward of the object named "Demon".
			if (SliceValue != 0 &&
                SingletonMono<CombatController>.GetInstance().Enemy != null)
            {
                Vector3 pos = SingletonMono<CombatController>.GetInstance().Enemy.transform.position;
                pos += new Vector3(0, 1.7f, 0) + GameObject.Find("Demon").transform.forward;
                Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.SliceBig, pos, SliceValue);
            }
		}
	}

	private void LateUpdate()
	{
		Singleton<InputManager>.GetInstance.LateUpdate();
		// timeHandler stays null until SetupGameHandler has run.
		if(timeHandler != null)
            timeHandler.LateUpdate(Time.deltaTime);
	}
	
	public void SetupGameHandler()
	{
		// The flag makes setup run once, even if it is also called from outside Start.
		if (_hasBeenInited) 
		{
			return;
		}

	    _hasBeenInited = true;

	    StartUp.FakeStartUp();

        // The cache is initialised before its IsUpperWorld flag is set below.
        Singleton<OftenUsedObjectsCache>.GetInstance.Init();

		this.playerStatus = PlayerStatus.GetInstance();
		this.playerStatus.Start();
		
		this.timeHandler = TimeHandler.GetInstance();

        // This rule is the same as the one on level load, where these scenes count as not being
        // in the upper world.
        string currentLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (currentLevel == "DungeonLava" || currentLevel == "DungeonRuin" || currentLevel == "DungeonLiveTestNewAngel" || currentLevel == "CombatEffectsTestScene" || currentLevel == "EnemyTweakScene" || currentLevel == "CombatTestScene" || currentLevel == "CombatWandererTestScene")
        {
            Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld = false;
        }
        else
        {
            Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld = true;
        }

        if (SingletonMono<CombatController>.GetInstance() == null)
        {
            // Created only when no combat controller exists, loaded from Resources and placed at
            // the origin.
            GameObject combatController = (GameObject)Instantiate(Resources.Load("DorteVan/Prefabs/Combat/CombatController"), new Vector3(0, 0, 0), Quaternion.identity);
            // The "(Clone)" suffix is stripped, so the object carries the plain prefab name.
            combatController.name = combatController.name.Replace("(Clone)", string.Empty);
            // Made once, so it lives as long as this handler, through scene loads.
            combatController.transform.parent = transform;
        }

        // Runs last, after the combat controller exists.
        CombatAction.GetInstance().PreInit();
	}
}
