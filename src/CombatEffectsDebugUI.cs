/*
 * Provides an in-game debug overlay for tuning combat while a scene runs. Start caches the combat
 * camera's offsets and spawns a test enemy in three named scenes. OnGUI takes Tab key combinations
 * that switch armour, limit swipe direction and start combat, and respawns the test enemy. A small
 * corner button toggles isActive, and while the player is in combat a top row of buttons opens one
 * tweak panel at a time. Each panel edits live values on CombatAction, CombatManager's combat
 * data, the camera action or animation nodes through the two NiceButton overloads.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio;
using Seltalio.data;
using ZoneSystem.Spawn;

using DorteVan.Utility;

using UnityEngine.SceneManagement;


public class CombatEffectsDebugUI : MonoBehaviour
{
    public GameObject EnemyPrefab;
    /// <summary>
    /// Start replaces any Inspector value with Hero.ingameModel.
    /// </summary>
    public GameObject PlayerPrefab;



    /// <summary>
    /// Holds the scene object named "_ui"; the corner toggle button in OnGUI activates it.
    /// </summary>
    private GameObject SeltalioCamera;

    /// <summary>
    /// Start activates it only when assigned, but the parry panel reads activeSelf on it without a
    /// null check, so that panel needs it assigned.
    /// </summary>
    public GameObject ParryWindow;
    /// <summary>
    /// Working copies of the camera action's offsets, read once in Start; CameraTweakUI edits these
    /// and writes them back to the camera action each frame it draws.
    /// </summary>
    private float originalCameraOffsetX;
    private float originalCameraOffsetY;
    private float originalTargetOffsetX;
    private float originalTargetOffsetY;
    private CombatCameraAction cameraAction;

    /// <summary>
    /// Start fills this from CombatAction.GetInstance(); DemonTweaksGui reaches the current
    /// opponent through it.
    /// </summary>
    public CombatAction _CombatAction;

    /// <summary>
    /// Only assigned in the three test scenes, and OnGUI reads its enemyGo only under the same
    /// scene check.
    /// </summary>
    private Enemy testEnemy;

    /// <summary>
    /// Panel visibility flags; every top-row button clears all the others, so at most one panel is
    /// open at a time.
    /// </summary>
    private bool showAngelGUI = false;
    private bool showAngelCutFramesGUI = false;
    private bool showDemonGUI = false;
    private bool showCameraWindowGUI = false;
    private bool showParryWindowGUI = false;

    /// <summary>
    /// AngelTweaksGui draws its controls only while this list is empty.
    /// </summary>
    private List<float> _TimesToSendAttacks = new List<float>();

    public List<float> TimesToSendAttacks = new List<float>();

    /// <summary>
    /// Reused each OnGUI pass to hold the screen-to-design size ratio instead of allocating a new
    /// vector.
    /// </summary>
    private Vector3 scale = new Vector3();
    /// <summary>
    /// CameraTweakUI assigns this to GUI.skin after laying out its controls.
    /// </summary>
    public GUISkin bighsliderskin = null;

    public GameObject AngelSwordTransform;

    /// <summary>
    /// Start sets this to false, so the overlay starts hidden until the corner "T" button is
    /// pressed.
    /// </summary>
    private bool isActive = true;

    // The original size of the UI from the artist.
    public float originalWidth = 640;
    public float originalHeight = 400;

    void Start()
    {
        // Runs first so the singletons read below, such as the combat controller and CombatAction,
        // exist in a test scene started directly.
        StartUp.FakeStartUp();
        isActive = false;
        // The offsets read next come from this component, so it must be found before them.
        cameraAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();

        originalCameraOffsetX = cameraAction.originalCameraOffset.x;
        originalCameraOffsetY = cameraAction.originalCameraOffset.y;
        originalTargetOffsetX = cameraAction.TargetOffset.x;
        originalTargetOffsetY = cameraAction.TargetOffset.y;

        _CombatAction = CombatAction.GetInstance();
        // Clears the debug flags so each scene starts with the hero mortal and the text debug UI
        // off.
        GameInterface.debugHeroCantDie = false;

        UIInterface.debugUI = false;     
        
        OftenUsedObjectsCache.GetInstance.IsUpperWorld = true;

        // Only these scenes get an automatic test enemy. OnGUI checks the same three names before
        // it respawns one, so testEnemy is only read in these scenes.
        if (SceneManager.GetActiveScene().name == "DungeonLiveTestNewAngel" || SceneManager.GetActiveScene().name == "CombatEffectsTestScene" 
            || SceneManager.GetActiveScene().name == "CombatTestScene")
        {
            // Spawns a level 1 Normal Fury Blocker at (10, 1.15, 30); OnGUI measures respawn
            // distance from about this point.
            testEnemy = EnemySpawnManager.SpawnEnemyAtPos(new Vector3(10f, 1.15f, 30f), EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury, 1, EnemyData.Difficulty.Normal);
        }


        PlayerPrefab = Hero.ingameModel;

        SeltalioCamera = GameObject.Find("_ui");

        if (ParryWindow != null)
        {
            // Makes the parry window visible at start; the parry panel can toggle it again later.
            ParryWindow.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.S))
        {
            // Plays the Slice effect three units in front of the main camera at scale 1.0, whether
            // or not the overlay is active.
            EffectManager.GetInstance.PlayEffect(EffectEnum.Slice, Camera.main.transform.position + Camera.main.transform.forward * 3f, 1.0f);
        }
        
        if (!UIInterface.debugUI || !isActive)
        {
            return;
        }


        
    }

    /// <summary>
    /// Draws the overlay and handles the Tab key combos. Unity can call OnGUI several times per
    /// frame, and the key checks use GetKeyUp, so each action happens on the frame the key is
    /// released while Tab is held.
    /// </summary>
    void OnGUI()
    {
        if (Input.GetKey(KeyCode.Tab))
        {
            if (Input.GetKeyUp(KeyCode.C))
            {
                // Uses the first EnemyController found in the scene and calls OnVeryNearProximity
                // on it, which the help text describes as starting combat at once; the call needs
                // such a controller in the scene.
                var enemyController = FindObjectOfType<EnemyController>();
                enemyController.OnVeryNearProximity();
            }

            // These labels are only help text; the key checks below do the work.
            GUILayout.Label("TAB + 0 : Enable Armour 0");
            GUILayout.Label("TAB + 1 : Enable Armour 1");
            GUILayout.Label("TAB + 2 : Enable Armour 2");
            GUILayout.Label("TAB + 3 : Enable Armour 3");
            GUILayout.Label("TAB + 4 : Enable Armour 4");
            GUILayout.Label("TAB + 5 : Enable Armour 5");
            GUILayout.Label("TAB + C : Instant start combat with enemy");
            GUILayout.Label("TAB + Q : Disable Swipe dir");
            GUILayout.Label("TAB + W : Disable Swipe dir");
            GUILayout.Label("TAB + E : Disable Swipe dir");
            GUILayout.Label("TAB + R : Disable Swipe dir");
            GUILayout.Label("TAB + T : Disable Swipe dir");
            GUILayout.Label("TAB + Y : Disable Swipe dir");
            GUILayout.Label("TAB + U : Disable Swipe dir");
            GUILayout.Label("TAB + I : Disable Swipe dir");

            if (Input.GetKeyUp(KeyCode.Q))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Down);
            }
            if (Input.GetKeyUp(KeyCode.W))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.DownLeft);
            }
            if (Input.GetKeyUp(KeyCode.E))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Left);
            }
            if (Input.GetKeyUp(KeyCode.R))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.UpLeft);
            }
            if (Input.GetKeyUp(KeyCode.T))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Up);
            }
            if (Input.GetKeyUp(KeyCode.Y))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.UpRight);
            }
            if (Input.GetKeyUp(KeyCode.U))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Right);
            }
            if (Input.GetKeyUp(KeyCode.I))
            {
                CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.DownRight);
            }

            if (Input.GetKeyUp(KeyCode.Alpha0))
            {
                // Each number key hides every armour and then shows the one at the same index, so
                // exactly one is visible afterwards. The index is used directly, so the array
                // needs an entry at that number, for example six entries for key 5.
                var armours = Hero.ingameController.GetArmours();

                for (int i = 0; i < armours.Length; i++)
                {
                    armours[i].SetActive(false);
                }

                armours[0].SetActive(true);
            }
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                var armours = Hero.ingameController.GetArmours();

                for (int i = 0; i < armours.Length; i++)
                {
                    armours[i].SetActive(false);
                }

                armours[1].SetActive(true);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                var armours = Hero.ingameController.GetArmours();

                for (int i = 0; i < armours.Length; i++)
                {
                    armours[i].SetActive(false);
                }

                armours[2].SetActive(true);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                var armours = Hero.ingameController.GetArmours();

                for (int i = 0; i < armours.Length; i++)
                {
                    armours[i].SetActive(false);
                }

                armours[3].SetActive(true);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                var armours = Hero.ingameController.GetArmours();

                for (int i = 0; i < armours.Length; i++)
                {
                    armours[i].SetActive(false);
                }

                armours[4].SetActive(true);
            }
            if (Input.GetKeyUp(KeyCode.Alpha5))
            {
                var armours = Hero.ingameController.GetArmours();

                for (int i = 0; i < armours.Length; i++)
                {
                    armours[i].SetActive(false);
                }

                armours[5].SetActive(true);
            }
        }

        if (SceneManager.GetActiveScene().name == "DungeonLiveTestNewAngel" || SceneManager.GetActiveScene().name == "CombatEffectsTestScene" || 
            SceneManager.GetActiveScene().name == "CombatTestScene")
        {
            // Respawns the test enemy only when its game object is gone and the hero is more than
            // 10 units from (10, 1, 30). The new enemy goes to a different fixed position so it
            // does not appear next to the hero.
            if (testEnemy.enemyGo == null && Vector3.Distance(Hero.ingameModel.transform.position, new Vector3(10f, 1f, 30f)) > 10f)
            {
                testEnemy = EnemySpawnManager.SpawnEnemyAtPos(new Vector3(-25.323807f, 1f, -19.39295f), EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury, 1, EnemyData.Difficulty.Normal);
            }
        }

        // Set here and again after the top-row buttons, on every OnGUI pass that reaches each
        // point.
        UIInterface.TouchAvailable = true;

        // A 20x20 unstyled "T" button in the bottom-left corner; it toggles the overlay and
        // activates the "_ui" object whether the overlay turns on or off.
        if (GUI.Button(new Rect(0, Screen.height - 20, 20, 20), "T", GUIStyle.none))
        {
            isActive = !isActive;
            SeltalioCamera.SetActive(true);
        }

        // The corner button above stays usable, but the panel buttons and panels only draw while
        // the overlay is active and the player status is Combat.
        if (!isActive || PlayerStatus.GetInstance().Status != StatusEnum.Combat)
        {
            return;
        }

        // The top-row buttons are 100 pixels wide at offsets -400, -300, -200, -100, 0, +100 and
        // +200 from screen centre, so they form one row with no gaps. Each panel button flips its
        // own flag and clears the others and the text debug flag.
        if (GUI.Button(new Rect(Screen.width / 2 - 200, 0, 100, 100), "Angel Tweaks"))
        {
            showAngelGUI = !showAngelGUI;
            showDemonGUI = false;
            showParryWindowGUI = false;
            showCameraWindowGUI = false;
            UIInterface.debugUI = false;
            showAngelCutFramesGUI = false;

        }

        if (GUI.Button(new Rect(Screen.width / 2, 0, 100, 100), "Demon Tweaks"))
        {
            showDemonGUI = !showDemonGUI;
            showAngelGUI = false;
            showParryWindowGUI = false;
            showCameraWindowGUI = false;
            UIInterface.debugUI = false;
            showAngelCutFramesGUI = false;
        }

        if (GUI.Button(new Rect(Screen.width / 2 + 200, 0, 100, 100), "Parry Tweaks"))
        {
            showParryWindowGUI = !showParryWindowGUI;
            showAngelGUI = false;
            showDemonGUI = false;
            showCameraWindowGUI = false;
            UIInterface.debugUI = false;
            showAngelCutFramesGUI = false;
        }

        if (GUI.Button(new Rect(Screen.width / 2 + 100, 0, 100, 100), "Camera Tweak"))
        {
            showCameraWindowGUI = !showCameraWindowGUI;
            showAngelGUI = false;
            showDemonGUI = false;
            showParryWindowGUI = false;
            UIInterface.debugUI = false;
            showAngelCutFramesGUI = false;
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 400, 0, 100, 100), "GoogleDoc Sync"))
        {
            // Posts a notification, then calls GoogleDataSync.SyncCombat.
            UIController.instance.CreateSimpleTextNotification("Syncing data", new Seltalio.Controllers.NotificationManager.Category[1], null);
            GoogleDataSync.SyncCombat();
        }

        if (GUI.Button(new Rect(Screen.width / 2 - 300, 0, 100, 100), "Text"))
        {
            // The Text button flips UIInterface.debugUI and closes every panel, so the text debug
            // view and the panels never show together.
            UIInterface.debugUI = !UIInterface.debugUI;
            showAngelGUI = false;
            showDemonGUI = false;
            showCameraWindowGUI = false;
            showParryWindowGUI = false;
            showAngelCutFramesGUI = false;
        }

        if (GUI.Button(new Rect(Screen.width / 2 - 100, 0, 100, 100), "HeroCutFrames"))
        {
            showAngelCutFramesGUI = !showAngelCutFramesGUI;
            showDemonGUI = false;
            showParryWindowGUI = false;
            showCameraWindowGUI = false;
            UIInterface.debugUI = false;
            showAngelGUI = false;
        }

        UIInterface.TouchAvailable = true;

        // Nothing below is needed when no panel is open.
        if (!showAngelGUI && !showDemonGUI && !showParryWindowGUI && !showCameraWindowGUI && !showAngelCutFramesGUI)
        {
            return;
        }

        // Ratio of the current screen to the 640x400 design size; for example a 1280x800 screen
        // gives 2 on each axis.
        float width = Screen.width / originalWidth;
        float height = Screen.height / originalHeight;

        scale.x = width;
        scale.y = height;
        scale.z = 1f;

        // Saved before the panels draw and restored after them, so GUI.matrix is the same after
        // the panels as before.
        Matrix4x4 oldMatrix = GUI.matrix;

        if (showAngelGUI)
        {
            AngelTweaksGui();
        }

        if (showDemonGUI)
        {
            DemonTweaksGui();
        }

        if (showParryWindowGUI)
        {
            ParryTweaksGui();
        }

        if (showCameraWindowGUI)
        {
            CameraTweakUI();
        }

        if (showAngelCutFramesGUI)
        {
            AngelTweaksCutFramesGui();
        }

        GUI.matrix = oldMatrix;

    }

    /// <summary>
    /// Edits the parry radius and perfect-parry angle for the three difficulties and toggles the
    /// parry window and effects. It takes a snapshot of the six values first so that it can tell
    /// afterwards whether a click changed any of them.
    /// </summary>
    private void ParryTweaksGui()
    {
        float oldEasyRadiusForParry = CombatAction.GetInstance().EasyRadiusForParry;
        float oldEasyAngelForPerfectParry = CombatAction.GetInstance().EasyAngelForPerfectParry;
        float oldMediumRadiusForParry = CombatAction.GetInstance().MediumRadiusForParry;
        float oldMediumAngelForPerfectParry = CombatAction.GetInstance().MediumAngelForPerfectParry;
        float oldHardRadiusForParry = CombatAction.GetInstance().HardRadiusForParry;
        float oldHardAngelForPerfectParry = CombatAction.GetInstance().HardAngelForPerfectParry;

        // Reads CombatManager.currentEnemy, so it needs an enemy in combat; OnGUI only calls this
        // panel during Combat status.
        GUILayout.TextArea("Demon Level: " + CombatManager.currentEnemy.level, GUILayout.Width(100));

        GUILayout.Space(100);

        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();

        // Each value is shown doubled and halved on return, so the step of 5 is really 2.5; for
        // example a radius of 10 shows as 20, "+" makes 25, and 12.5 is stored.
        CombatAction.GetInstance().EasyRadiusForParry = NiceButton(0, 0, CombatAction.GetInstance().EasyRadiusForParry * 2f, 5, "Easy Parry") / 2;
        CombatAction.GetInstance().EasyAngelForPerfectParry = NiceButton(0, 0, CombatAction.GetInstance().EasyAngelForPerfectParry *2f, 5, "Easy Perfect Parry") / 2;

        GUILayout.EndVertical();

        GUILayout.BeginVertical();


        CombatAction.GetInstance().MediumRadiusForParry = NiceButton(0, 0, CombatAction.GetInstance().MediumRadiusForParry * 2f, 5, "Medium Parry") / 2;
        CombatAction.GetInstance().MediumAngelForPerfectParry = NiceButton(0, 0, CombatAction.GetInstance().MediumAngelForPerfectParry * 2f, 5, "Medium Perfect Parry") / 2;

        GUILayout.EndVertical();

        GUILayout.BeginVertical();


        CombatAction.GetInstance().HardRadiusForParry = NiceButton(0, 0, CombatAction.GetInstance().HardRadiusForParry * 2f, 5, "Hard Parry") / 2;
        CombatAction.GetInstance().HardAngelForPerfectParry = NiceButton(0, 0, CombatAction.GetInstance().HardAngelForPerfectParry * 2f, 5, "Hard Perfect Parry") / 2;

        GUILayout.EndVertical();

        GUILayout.EndHorizontal();


        // Calls ResetAttacks only when at least one of the six values changed this pass, so
        // attacks restart with the new parry settings and are not reset on every repaint.
        if (oldEasyRadiusForParry != CombatAction.GetInstance().EasyRadiusForParry || oldEasyAngelForPerfectParry != CombatAction.GetInstance().EasyAngelForPerfectParry ||
            oldMediumRadiusForParry != CombatAction.GetInstance().MediumRadiusForParry || oldMediumAngelForPerfectParry != CombatAction.GetInstance().MediumAngelForPerfectParry ||
            oldHardRadiusForParry != CombatAction.GetInstance().HardRadiusForParry || oldHardAngelForPerfectParry != CombatAction.GetInstance().HardAngelForPerfectParry)
        {
            CombatAction.GetInstance().ResetAttacks();
        }

        GUILayout.Space(20);


        if (GUILayout.Button("Parry Window(" + ParryWindow.activeSelf + ")", GUILayout.Height(75), GUILayout.Width(150)))
        {
            ParryWindow.SetActive(!ParryWindow.activeSelf);
        }
        if (GUILayout.Button("Parry Effects(" + EffectManager.GetInstance.isActive + ")", GUILayout.Height(75), GUILayout.Width(150)))
        {
            EffectManager.GetInstance.isActive = !EffectManager.GetInstance.isActive;
        }
    }

    /// <summary>
    /// Draws a 350-wide boxed row with "-" and "+" buttons and a caption, and returns the value
    /// moved by aMargin on a click or unchanged otherwise. Callers assign the return value back, so
    /// the control holds no state of its own.
    /// </summary>
    private float NiceButton(float aX, float aY, float aValue, float aMargin, string aCaption)
    {
        GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(350));

        if (GUILayout.Button("-", GUILayout.Height(75), GUILayout.Width(75)))
        {
            aValue -= aMargin;
        }

        if (GUILayout.Button("+", GUILayout.Height(75), GUILayout.Width(75)))
        {
            aValue += aMargin;
        }

        GUILayout.Label(aCaption + ": " + aValue);
        GUILayout.EndHorizontal();

        return aValue;
    }

    /// <summary>
    /// Returns true only on the pass where "Toggle" is clicked, not the new value; each caller
    /// flips its own flag or setting when it gets true.
    /// </summary>
    private bool NiceButton(bool aValue, string aCaption)
    {
        GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(350));

        if (GUILayout.Button("Toggle", GUILayout.Height(75), GUILayout.Width(150)))
        {
            // Closes the horizontal group before the early return so GUILayout's Begin and End
            // calls stay paired; the label is skipped on that pass.
            GUILayout.EndHorizontal();
            return true;
        }


        GUILayout.Label(aCaption + ": " + aValue);
        GUILayout.EndHorizontal();

        return false;
    }

    /// <summary>
    /// Tunes the demon's attack speed, pauses or resumes enemy AI, and toggles the enemy-can't-die
    /// and damage texture settings.
    /// </summary>
    private void DemonTweaksGui()
    {

        float margin = 0.05f;

        GUILayout.Space(100);

        float oldSingleSpeedValue = CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed");
        // Steps the ProtectiveDemonAttackSpeed entry by 0.05; the value read before this line lets
        // UpdateSpeeds run only when a click changed it.
        CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"), margin, "Global Speed"));

        if (oldSingleSpeedValue != CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"))
        {
            _CombatAction.UpdateSpeeds();
        }

        if (NiceButton(GameHandler.GetInstance.EnemyAiPaused, "Combat"))
        {
            // Flips the pause flag first, so the branch below acts on the new state.
            GameHandler.GetInstance.EnemyAiPaused = !GameHandler.GetInstance.EnemyAiPaused;
            if (!GameHandler.GetInstance.EnemyAiPaused)
            {
                // On resume, sets the stun timer to -1 and moves the opponent to its next state.
                _CombatAction._CurOpponent.StunTimer = -1f;
                _CombatAction._CurOpponent.SetNextState();
            }
            else
            {
                // On pause, queues a stun state on the current opponent and moves it on, which
                // holds it in place.
                _CombatAction._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN, true));
                _CombatAction._CurOpponent.SetNextState();
            }
        }

        if (NiceButton(GameInterface.debugEnemyCantDie, "Enemy Cant Die"))
        {
            GameInterface.debugEnemyCantDie = !GameInterface.debugEnemyCantDie;
        }

        if (NiceButton(CombatManager.GetCombatData().UseDamageTexture, "Use Damage Texture"))
        {
            CombatManager.GetCombatData().UseDamageTexture = !CombatManager.GetCombatData().UseDamageTexture;
        }

    }

    /// <summary>
    /// Edits camera offsets, distance, shake strength, camera attack speed and wrath motion. The
    /// offsets are written to the camera action at the end of every pass, so the cached values take
    /// effect at once and win over other changes while this panel is open.
    /// </summary>
    private void CameraTweakUI()
    {
        GUILayout.Space(100);

        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();


        // Moves the camera and target offsets in steps of 0.25 on the cached fields, not on
        // cameraAction directly.
        originalCameraOffsetX = NiceButton(0, 0, originalCameraOffsetX, .25f, "Camera X");
        originalCameraOffsetY = NiceButton(0, 0, originalCameraOffsetY, .25f, "Camera Y");

        originalTargetOffsetX = NiceButton(0, 0, originalTargetOffsetX, .25f, "Rotation X");
        originalTargetOffsetY = NiceButton(0, 0, originalTargetOffsetY, .25f, "Rotation Y");

        cameraAction.DistanceForTweaking = NiceButton(0, 0, cameraAction.DistanceForTweaking, .25f, "Distance");

        GUILayout.EndVertical();

        GUILayout.BeginVertical();

        // The shake values step by 0.025 and CameraAttackSpeed by 0.3; the key strings must match
        // the combat data entries exactly, including "SmalShakePower".
        CombatManager.GetCombatData().Set("BigShakePower", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("BigShakePower"), .025f, "Big Hit Shake"));
        CombatManager.GetCombatData().Set("SmalShakePower", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("SmalShakePower"), .025f, "Smal Hit Shake"));

        CombatManager.GetCombatData().Set("CameraAttackSpeed", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("CameraAttackSpeed"), .3f, "Attack Power"));

        GUILayout.EndVertical();


        GUILayout.BeginVertical();

        // Wrath motion is kept as a float in the combat data, and only exactly 1 counts as on; any
        // other value shows as off, and a click then stores 1.
        float wrathMotionValue = CombatManager.GetCombatData().GetFloat("UseCameraMotionOnWrath");
        bool wrathMotionBool = false;
        if (wrathMotionValue == 1f)
            wrathMotionBool = true;


        if (NiceButton(wrathMotionBool, "Wrath Motion"))
        {
            if(wrathMotionBool)
                CombatManager.GetCombatData().Set("UseCameraMotionOnWrath", 0);
            else
                CombatManager.GetCombatData().Set("UseCameraMotionOnWrath", 1);
        }

        GUILayout.EndVertical();

        GUILayout.EndHorizontal();
        
        GUI.skin = bighsliderskin;
        // Writes the cached values back after layout, so a click this pass reaches the camera
        // action on the same pass.
        cameraAction.originalCameraOffset = new Vector2(originalCameraOffsetX, originalCameraOffsetY);
        cameraAction.TargetOffset = new Vector2(originalTargetOffsetX, originalTargetOffsetY);
    }


    /// <summary>
    /// Edits how many frames block a new attack and the cut-frame offset on each of the hero's
    /// eight directional attack animation nodes. The nodes come from the hero's combat sequence
    /// loader, so edits change those nodes directly.
    /// </summary>
    void AngelTweaksCutFramesGui()
    {
        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();

        GUILayout.Space(100);

        // Frame counts step by 1.
        CombatAction.GetInstance().AmountOfFramesToBlockNewAttack = NiceButton(0, 0, CombatAction.GetInstance().AmountOfFramesToBlockNewAttack, 1f, "Frames to block, until new attack");

        // Read after the assignment above, so it holds this pass's new block count, not the
        // previous one.
        float blockFramesOld = CombatAction.GetInstance().AmountOfFramesToBlockNewAttack;

        // Looks up each direction's node from this loader; the four nodes in the left column are
        // Right, RightUp, Up and LeftUp.
        CombatSequenceLoader sequenceLoader = CombatAction.GetInstance()._Hero.GetCombatSequenceLoader();
        NodeSys.AnimNode angelRightAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRight);
        float angelRightAttackOldOffsetCutFrame = angelRightAnimNode.OffsetCutFrame;
        // The bracketed number is the block count plus the node's offset from before this pass's
        // click; for example 10 block frames and an offset of 3 show "(13)".
        angelRightAnimNode.OffsetCutFrame = NiceButton(0, 0, angelRightAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelRightAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelRightAttackOldOffsetCutFrame) + ")");

        NodeSys.AnimNode angelRightUpAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightUp);
        float angelRightUpAttackValue = angelRightUpAnimNode.OffsetCutFrame;
        angelRightUpAnimNode.OffsetCutFrame = NiceButton(0, 0, angelRightUpAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelRightUpAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelRightUpAttackValue) + ")");

        NodeSys.AnimNode angelUpAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackUp);
        float angelUpAttackValue = angelUpAnimNode.OffsetCutFrame;
        angelUpAnimNode.OffsetCutFrame = NiceButton(0, 0, angelUpAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelUpAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelUpAttackValue) + ")");

        NodeSys.AnimNode angelLeftUpAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftUp);
        float angelLeftUpAttackValue = angelLeftUpAnimNode.OffsetCutFrame;
        angelLeftUpAnimNode.OffsetCutFrame = NiceButton(0, 0, angelLeftUpAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelLeftUpAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelLeftUpAttackValue) + ")");
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Space(100);

        // The right column holds Left, LeftDown, Down and RightDown, built the same way.
        NodeSys.AnimNode angelLefAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeft);
        float angelLeftAttackOldOffsetCutFrame = angelLefAnimNode.OffsetCutFrame;
        angelLefAnimNode.OffsetCutFrame = NiceButton(0, 0, angelLefAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelLefAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelLeftAttackOldOffsetCutFrame) + ")");

        NodeSys.AnimNode angelLeftDownAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftDown);
        float angelLeftDownAttackValue = angelLeftDownAnimNode.OffsetCutFrame;
        angelLeftDownAnimNode.OffsetCutFrame = NiceButton(0, 0, angelLeftDownAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelLeftDownAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelLeftDownAttackValue) + ")");

        NodeSys.AnimNode angelDownAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackDown);
        float angelDownAttackValue = angelDownAnimNode.OffsetCutFrame;
        angelDownAnimNode.OffsetCutFrame = NiceButton(0, 0, angelDownAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelDownAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelDownAttackValue) + ")");

        NodeSys.AnimNode angelRightDownAnimNode = sequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightDown);
        float angelRightDownAttackValue = angelRightDownAnimNode.OffsetCutFrame;
        angelRightDownAnimNode.OffsetCutFrame = NiceButton(0, 0, angelRightDownAnimNode.OffsetCutFrame, 1f, "Frames To Block on " + angelRightDownAnimNode.AnimationType.ToString() + "(" + (blockFramesOld + angelRightDownAttackValue) + ")");
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Tunes player attack speed, swipe length and random slice value, and toggles hero
    /// immortality, auto attack and wrath mode.
    /// </summary>
    private void AngelTweaksGui()
    {
        float margin = 0.05f;

        if (_TimesToSendAttacks.Count == 0)
        {

            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();
            GUILayout.Space(100);


            // Speed steps by 0.05; swipe length and the random slice value step by 0.25.
            CombatManager.GetCombatData().Set("PlayerAttackSpeed", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed"), margin, "Global Speed"));

            CombatManager.GetCombatData().Set("CombatSwipeLength", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("CombatSwipeLength"), .25f, "Swipe Length"));

            CombatManager.GetCombatData().Set("RandomSliceValue", NiceButton(0, 0, CombatManager.GetCombatData().GetFloat("RandomSliceValue"), .25f, "Random Angel Value For Swipe"));

            // Copies the swipe length into InputManager on every pass, so input uses the current
            // value as soon as it changes.
            InputManager.GetInstance.ProcentToCountAsSwipe = CombatManager.GetCombatData().GetFloat("CombatSwipeLength");

            GUILayout.EndVertical();

            GUILayout.BeginVertical();

            GUILayout.Space(100);

            if (NiceButton(GameInterface.debugHeroCantDie, "Hero Cant Die"))
            {
                GameInterface.debugHeroCantDie = !GameInterface.debugHeroCantDie;
            }

            bool inMagicMode = false;

            // Auto attack counts as on whenever TimeToSend is anything but -1; a click calls
            // ToggleTimeToSend to switch it.
            if (InputManager.GetInstance.TimeToSend != -1f)
                inMagicMode = true;

            if (NiceButton(inMagicMode, "AutoAttack"))
            {
                InputManager.GetInstance.ToggleTimeToSend();
            }

            // The caption shows the DebugTurnOffWrath flag itself, and a click flips it.
            if (NiceButton(CombatAction.GetInstance().DebugTurnOffWrath, "WrathMode"))
            {
                CombatAction.GetInstance().DebugTurnOffWrath = !CombatAction.GetInstance().DebugTurnOffWrath;
            }


            GUILayout.EndVertical();

            GUILayout.EndHorizontal();
        }
    }


}
