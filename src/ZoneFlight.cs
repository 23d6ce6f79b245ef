/*
 * Flies the game camera along looping cutscene paths picked by the current zone, mainly at game
 * start. BeginZoneFlight is the entry point: it passes a feature check, a zone check, a
 * startup-scene check and static once-per-session flags, then creates the prefab-hosted instance
 * or reuses it, and calls StartFlight. StartFlight finds the Paths entry for the zone and starts a
 * cutscene right away. Update then runs a state machine: ZONE_ID looks up the path for the current
 * zone, NEXT_PATH builds and plays the next cutscene with PathRunEnd as its end callback, and
 * RUN_PATH waits for a zone change. EndZoneFlight tears the instance down, and OnDestroy releases
 * the cutscene and anchor.
 */
using System;
using System.Collections.Generic;
using Cinematics;
using Seltalio;
using Seltalio.data;
using DorteVan;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// DEPRECATION WARNING:
/// 
/// This system is deprecated and is only left in code for legacy reasons,
/// Use CutsceneObject instead when you need new flying paths
/// DO NOT Add new flightpaths to this class.
/// </summary>
public class ZoneFlight : MonoBehaviour
{
    /// <summary>
    /// One zone's flight: resource paths to cutscenes, plus the anchor offsets used when a cutscene
    /// names no anchor.
    /// </summary>
    [Serializable]
    public class Paths
    {
        public Zone.ZoneId  zoneId;
        public string[]     paths;
        
        [NonSerialized]
        private Cinematics.Cutscene[] _cutscenes;

        public Vector3      positionOffset = Vector3.zero;
        public Vector3      rotationOffset = Vector3.zero;

        /// <summary>
        /// On first access every path is loaded with Resources.Load, and the array is cached from
        /// then on. Because of the as-cast, a failed or wrongly typed load leaves a null slot.
        /// </summary>
        private Cinematics.Cutscene[] cutscenes
        {
            get
            {
                if (_cutscenes == null)
                {
                    _cutscenes = new Cinematics.Cutscene[paths.Length];

                    for (int ii = 0; ii < paths.Length; ++ii)
                        _cutscenes[ii] = Resources.Load(paths[ii]) as Cinematics.Cutscene;
                }

                return _cutscenes;
            }
        }

        /// <summary>
        /// i must be within paths.Length, since the cached array has exactly that length.
        /// </summary>
        public Cinematics.Cutscene GetCutscene (int i)
        {
            return cutscenes[i];
        }
    }

    public  List<Paths>     paths               = new List<Paths>(0);
    private State           _state;

    /// <summary>
    /// Set in Init; IsFlying and EndZoneFlight read it.
    /// </summary>
    private static ZoneFlight _instance;
    private static bool startedFromStartup = false;
    /// <summary>
    /// Set when BeginZoneFlight is called with no zone while build scene 0 or 1 is active, so that
    /// a later call still counts as started from startup.
    /// </summary>
    private static bool skippedFirstScene = false;
    private Paths           _currentPath;
    /// <summary>
    /// StartFlight and NEXT_PATH increment this before use. BeginZoneFlight resets it to 0, so the
    /// first cutscene played is index 1, or index 0 when a zone has a single path.
    /// </summary>
    private int             _pathIdx            = -1;

    private static string   PREFAB_PATH         = "Prefabs/ZoneFlight";
    //this boolean is here to make sure the flying sequence only happens once when you StartGame
    //and not every time you become idle while being at the temple/transition zone
    private static bool hasLoadedFirstScene     = false;

    /// <summary>
    /// EndZoneFlight removes the touch-release listener only while this is true, then clears it.
    /// </summary>
    private bool hasAddedInputCheck             = false;

    public enum             State
    {
        ZONE_ID,
        NEXT_PATH,
        RUN_PATH,
    }

    /// <summary>
    /// After Destroy, Unity's overloaded null comparison makes a destroyed instance compare as
    /// null, so this turns false again.
    /// </summary>
    public static bool IsFlying()
    {
        if(_instance != null)
            return true;

        return false;
    }

    // Call to start flying
    public static void BeginZoneFlight(string loadedZone = "", bool debugFlight = false, bool ZoneIntro = false)
    {
        // When the feature is neither unlocked nor used, the camera is put at a fixed pose and no
        // flight starts.
        if (!FeatureUnlockSystem.IsGameFeatureUnlocked("4c51071c-7f68-4f57-8137-241dcbac92df") && !FeatureUnlockSystem.IsGameFeatureUsed("4c51071c-7f68-4f57-8137-241dcbac92df"))
        {
            DorteVan.GameCamera.gameObject.transform.position = new Vector3(247.1302f,14.21795f,91.10697f);
            DorteVan.GameCamera.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 58.31575f, 0));
            return;
        }
        // An empty zone argument while the world is in no zone means there is nothing to fly yet;
        // in the first two build scenes it is remembered as a skipped startup.
        if (loadedZone == string.Empty && GameController.world.currentZone.zoneId == Zone.ZoneId.None)
        {
            var activeScene = SceneManager.GetActiveScene();

            if (activeScene.buildIndex == 0 || activeScene.buildIndex == 1)
            {
                skippedFirstScene = true;
            }

            return;
        }

        // Set startedFromStartup
        //First checks if it's the startup or not
        //If the hasLoadedFirstScene is true then the flying won't start again and will return out of the function
        startedFromStartup = (SceneManager.GetActiveScene().buildIndex == 0 || skippedFirstScene);
        
        // Return if already loaded first scene, which is the first main zone
        if (!debugFlight && (hasLoadedFirstScene || !startedFromStartup))
            return;

        // The skipped-startup flag is used up here. Debug flights also clear hasLoadedFirstScene
        // so that StartFlight's guard lets them through.
        skippedFirstScene = false;
        
        // For debug purposes
        if (debugFlight)
            hasLoadedFirstScene = false;

        // A newly instantiated prefab has not run Start yet, so StartFlight runs before Init;
        // StartFlight makes up for this by calling Init when the anchor is missing.
        if (_instance == null)
        {
            GameObject  flyingPath  = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
            flyingPath.transform.parent = GameController.persistentRoot.transform;
			
            ZoneFlight  zoneFlight  = flyingPath.GetComponent<ZoneFlight>();
            zoneFlight.isZoneIntro = ZoneIntro;
            
            zoneFlight._pathIdx = 0; // Reset;
			
            if (zoneFlight != null)
                zoneFlight.StartFlight(loadedZone);

            if (ZoneIntro)
            {
                // In intro mode the game enters its cinematic state and plays an empty generic
                // cutscene. Its end callback ends the flight, returns to explore, and re-enables
                // LiMov2.
                GameController.gameStateManager.TryCinematic();
                GameCutscenes.PlayGenericCutscene(GameCutscenes.Empty, null, null, () => { EndZoneFlight(); GameController.gameStateManager.TryExplore(); LiMov2.GetInstance().enabled = true; });
            }
        }
        else
        {
            _instance.isZoneIntro = ZoneIntro;

            _instance._pathIdx = 0; // Reset;
            _instance.StartFlight(loadedZone);

            if (ZoneIntro)
            {
                GameController.gameStateManager.TryCinematic();
                GameCutscenes.PlayGenericCutscene(GameCutscenes.Empty, null, null, () => { EndZoneFlight(); GameController.gameStateManager.TryExplore(); LiMov2.GetInstance().enabled = true; });
            }
        }
        
        if (debugFlight)
            hasLoadedFirstScene = true;
    }
    
    // End flight now
    public static void EndZoneFlight()
    {
        // Destroy takes effect at the end of the frame, which then runs OnDestroy to release the
        // cutscene object and anchor. The hero model, LiMov2 and the non-cinematic camera settings
        // are restored here straight away.
        if (_instance != null)
        {
            if (_instance.hasAddedInputCheck)
            {
                Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, // Input phase.
                    _instance.PlayerInput);

                _instance.hasAddedInputCheck = false;
            }
            
			Destroy(_instance.gameObject);
            Hero.ingameModel.SetActive(true);

            LiMov2.GetInstance().enabled = true;
            GameCamera.instance.ApplyCinematicCameraSettings(false);
        }
    }

    private void Start ()
    {
        Init();
    }
    
    /// <summary>
    /// Creates the shared anchor under the persistent root and saves the Cinematics state params.
    /// OnDestroy or PathRunEnd later restores them.
    /// </summary>
    private void Init ()
    {
        _instance = this;
            
        if (_anchorObject == null)
        {
            _anchorObject = new GameObject("(code) zoneflight_anchor");
            _anchorObject.transform.parent = GameController.persistentRoot.transform;
        }
        
            Cinematics.GameWrapper.SaveStateParams();
    }
    
    private void OnDestroy ()
    {
        // Clean up
        if (_cutsceneObject != null)
        {
            Cinematics.CutsceneObject  cs = _cutsceneObject.GetComponent<Cinematics.CutsceneObject>();
            
            // State params are restored only when the cutscene still has a player.
            if (cs != null && cs.GetPlayer() != null)
            {
                cs.EndAndDestroyCutscene();
                Cinematics.GameWrapper.RestoreStateParams(true);
            }
            
            Destroy (_cutsceneObject.gameObject);

            if (MouseOrbit.GetInstance() != null)
            {
                MouseOrbit.GetInstance().InstantCameraReset();
                MouseOrbit.GetInstance().InstantCameraPositionReset();
            }
        }
        
        Destroy (_anchorObject);
    }

    private CutsceneObject	_cutsceneObject;
    private GameObject		_anchorObject;

    private void Update ()
    {
        switch (_state)
        {
            case State.ZONE_ID:

                Zone.ZoneId id = GameController.world.currentZone.zoneId;

                // No break, so the last matching entry wins; with no match the state stays ZONE_ID
                // and polls again on the next frame.
                for (int ii = 0; ii < paths.Count; ++ii)
                {
                    if (id == paths[ii].zoneId)
                    {
                        _currentPath = paths[ii];
                        _state       = State.NEXT_PATH;
                    }
                }
                break;

            case State.NEXT_PATH:
                {
                    // Remove old object
                    if (_cutsceneObject != null)
                        Destroy(_cutsceneObject.gameObject);

                    // Cycles through the zone's paths: with 3 paths, index 2 becomes 3 and wraps
                    // to 0.
                    _pathIdx++;

                    if (_pathIdx >= _currentPath.paths.Length)
                        _pathIdx = 0;

                    GameObject csObj = new GameObject("ZoneFlightObject");
                    _cutsceneObject = csObj.AddComponent<Cinematics.CutsceneObject>();
                    _cutsceneObject.cutscene = _currentPath.GetCutscene(_pathIdx);
                    _cutsceneObject.sceneData = new Cinematics.SceneData();

                    _cutsceneObject.sceneData.SetGameObject("GameCamera", GameCamera.gameObject);

                    // A named anchor is looked up in the scene and left unset if not found.
                    // Otherwise the shared anchor object is moved to this path's offsets.
                    if (_cutsceneObject.cutscene.lastUsedAnchorName != null && _cutsceneObject.cutscene.lastUsedAnchorName != string.Empty)
                    {
                        GameObject anchor = GameObject.Find(_cutsceneObject.cutscene.lastUsedAnchorName);

                        if (anchor != null)
                            _cutsceneObject.sceneData.anchor = anchor.transform;
                    }
                    else
                    {
                        _anchorObject.transform.position = _currentPath.positionOffset;
                        _anchorObject.transform.rotation = Quaternion.Euler(_currentPath.rotationOffset);

                        if (_anchorObject != null)
                            _cutsceneObject.sceneData.anchor = _anchorObject.transform;
                    }

                    _cutsceneObject.Init();
                    // PathRunEnd fires when this cutscene finishes, either looping to NEXT_PATH or
                    // ending an intro flight.
                    _cutsceneObject.Play(PathRunEnd);
                    _state = State.RUN_PATH;
                }
                break;

            case State.RUN_PATH:
                if (GameController.world != null)
                {
                    // Only a change to a real zone, not None, restarts the lookup. The running
                    // cutscene is replaced when the new path reaches NEXT_PATH.
                    if (GameController.world.currentZone.zoneId != _currentPath.zoneId &&
                        GameController.world.currentZone.zoneId != Zone.ZoneId.None)
                        _state = State.ZONE_ID;
                }
                break;
        }
    }

    private bool isZoneIntro = false;
    
    /// <summary>
    /// Outside intro mode, each finished cutscene moves to the next path, so flights loop until
    /// EndZoneFlight. Intro mode ends after one cutscene and returns to explore.
    /// </summary>
    private void PathRunEnd ()
    {
        if (!isZoneIntro)
        {
            _state = State.NEXT_PATH;
        }
        else
        {
            // Clean up
            if (_cutsceneObject != null && _cutsceneObject.GetPlayer() != null)
                _cutsceneObject.EndAndDestroyCutscene();

            // Destroys the CutsceneObject component; its GameObject is left in place.
            if (_cutsceneObject != null)
                Destroy(_cutsceneObject);

            
            EndZoneFlight();
            Cinematics.GameWrapper.RestoreStateParams(true);
            GameController.gameStateManager.TryExplore();
        }
    }
    
    /// <summary>
    /// Runs its kickoff once per session, guarded by the static hasLoadedFirstScene. A repeat call
    /// with an override zone deactivates this object instead.
    /// </summary>
    private void StartFlight(string overrideZone)
    {
        if (hasLoadedFirstScene)
        {
            if (overrideZone != string.Empty)
            {
                base.gameObject.SetActive(false);
            }

            return;
        }

        hasLoadedFirstScene     = true;

        // Kickoff if not playing
        Zone.ZoneId   id        = GameController.world.currentZone.zoneId;

        if (overrideZone != string.Empty)
        {
            // Matches the override against the enum names of values 0 to 6; with no match the
            // world's current zone is kept.
            for (int debugZoneId = 0; debugZoneId <= 6; ++debugZoneId)
            {
                if ((Zone.ZoneId)debugZoneId + "" == overrideZone)
                {
                    id = (Zone.ZoneId)debugZoneId;
                    break;
                }
            }
        }

        if (id == Zone.ZoneId.None)
            return;

        // Last matching entry wins, as in ZONE_ID. With no match the state stays as it was and
        // nothing plays here.
        for (int ii = 0; ii < paths.Count; ++ii)
        {
            if (id == paths[ii].zoneId)
            {
                _currentPath = paths[ii];
                _state       = State.NEXT_PATH;
            }
        }

        if (_state == State.NEXT_PATH)
        {
            // Remove old object
            if (_cutsceneObject != null)
                Destroy(_cutsceneObject.gameObject);

            _pathIdx++;

            if (_pathIdx == _currentPath.paths.Length)
                _pathIdx = 0;

            GameObject csObj    = new GameObject("ZoneFlightObject");
            _cutsceneObject     = csObj.AddComponent<Cinematics.CutsceneObject>();
            _cutsceneObject.cutscene  = _currentPath.GetCutscene(_pathIdx);
            _cutsceneObject.sceneData = new Cinematics.SceneData();

            _cutsceneObject.sceneData.SetGameObject("GameCamera", GameCamera.gameObject);

            if (_cutsceneObject.cutscene.lastUsedAnchorName != null && _cutsceneObject.cutscene.lastUsedAnchorName != string.Empty)
            {
                GameObject anchor = GameObject.Find(_cutsceneObject.cutscene.lastUsedAnchorName);

                if (anchor != null)
                    _cutsceneObject.sceneData.anchor = anchor.transform;
            }
            else
            {
                // Needed when this runs on a freshly instantiated prefab whose Start has not yet
                // called Init.
                if (_anchorObject == null)
                    Init();

                _anchorObject.transform.position = _currentPath.positionOffset;
                _anchorObject.transform.rotation = Quaternion.Euler(_currentPath.rotationOffset);

                if (_anchorObject != null)
                    _cutsceneObject.sceneData.anchor = _anchorObject.transform;
            }

            _cutsceneObject.Init();
            _cutsceneObject.Play(PathRunEnd);
            // Sets the player's cutscene time to 0.1 and runs its tracks once at that time, before
            // the first Update.
            _cutsceneObject.GetPlayer().cutscene.SetTime(0.1f);
            _cutsceneObject.GetPlayer().cutscene.ExecTracks(false);
                
            _state              = State.RUN_PATH;
        }
    }

    /// <summary>
    /// Touch-release callback; its two positions are ignored and any release ends the flight.
    /// </summary>
    private void PlayerInput(Vector2 input1, Vector2 input2)
    {
        EndZoneFlight();
    }

    [ContextMenu ("Add Selection")]
    private void AddFromSelection ()
    {
    }
}
