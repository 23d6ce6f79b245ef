/*
 * A development helper that runs test actions from the keyboard while Tab is held and draws
 * immediate-mode GUI panels for switching scenes and tuning movement values. Start applies fixed
 * walking and camera settings and stores the component in the static instance. Update works
 * through one else-if chain of Tab chords covering combat, effects, sound, spawning, loot and
 * scenes. The U and Y chords share a file of three lines holding the hero position, the hero
 * rotation and the camera forward vector. Y reads that file back through the two string parsers at
 * the end of the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Seltalio;
using DorteVan;
using Seltalio.data;
using Seltalio.Common;
using Seltalio.Common.Timer;
using UnityEngine;
using Seltalio.data.strings;
using Seltalio.UI;

using DorteVan.Utility;



public class DebugTools : MonoBehaviour
{
    /// <summary>
    /// Filled by Tab+U just before being written to the file; Tab+Y restores from the file and does
    /// not read these fields.
    /// </summary>
    public Vector3 SavedPos;
    public Quaternion SavedRotaiton;
    public Vector3 CameraForward;
    /// <summary>
    /// Set true on release of Tab+B and false on release of Tab+N, or when the movement tweak
    /// button is clicked.
    /// </summary>
    private bool showDebugButtons;
    private Ray debugRay;

    private bool _showMenu;

    /// <summary>
    /// Flipped by the movement tweak button in OnGUIButtons, whose caption shows its current value.
    /// </summary>
    private bool _showMovmentTweaks;

    /// <summary>
    /// Stays null until Start runs; a later DebugTools overwrites it.
    /// </summary>
    public static DebugTools instance;

    private void Start()
    {
        // These overrides are also the starting values that OnShowMovmentTweakUI adjusts.
        PlayerStatus.GetInstance().WalkingMode = WalkingMode.LILI_MOVING_VARIATION;
        DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().ResetSpeed = 4.5f;
        DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().MaxResetSpeed = 4f;
        instance = this;
    }

 
    void Update()
    {
        // Tab works as a modifier, and only the first matching branch runs in a frame. Some keys
        // fire on press (GetKeyDown) and others on release (GetKeyUp).
        if (Input.GetKey(KeyCode.Tab))
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                // Pushes a right-side hit state whose damage parameter is 0.
                CombatAction.GetInstance()._Hero.PushEvent(new ActionState(HeroController.STATE_HIT_RIGHT, true, new ActionStateParms(CombatOpponent.EVENT_DAMAGE_VALUE, 0f)));
            }
            else if (Input.GetKeyUp(KeyCode.B))
            {
                showDebugButtons = true;
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                // FindObjectsOfTypeAll also returns inactive objects. Random.Range with ints
                // excludes the upper bound, so the index runs from 0 to Length - 1.
                System.Object[] entrances = Resources.FindObjectsOfTypeAll(typeof(DungeonEntranceController));
                DungeonEntranceController entranceController = entrances[UnityEngine.Random.Range(0, entrances.Length)] as DungeonEntranceController;
                // The conditions are evaluated left to right, so onEnterDungeon is read before entranceController
                // is checked for null.
                if (entranceController.onEnterDungeon != null && entranceController != null && entranceController.entrance != null)
                {
                    // Forces the ruin theme before the entrance's enter callback runs.
                    entranceController.entrance.theme = Seltalio.data.DungeonData.DungeonTheme.Ruin; ;
                    entranceController.onEnterDungeon();
                }
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                CombatAction.GetInstance().OnHit(Hero.ingameModel);
            }
            else if (Input.GetKeyUp(KeyCode.H))
            {
                Singleton<EffectManager>.GetInstance.AngelRage(true);
            }
            else if (Input.GetKeyUp(KeyCode.L))
            {
                CommonEnemyFunctions.GetInstance().PlacePlayerOnGround();
            }
            else if (Input.GetKeyUp(KeyCode.J))
            {
                Singleton<EffectManager>.GetInstance.AngelRage(false);
            }
            else if (Input.GetKeyUp(KeyCode.N))
            {
                showDebugButtons = false;
            }
            else if (Input.GetKeyUp(KeyCode.Q))
            {
                UIInterface.DisplayNPCMenu();
            }
            else if (Input.GetKeyDown(KeyCode.R))
            {
                GameController.RespawnEnemys();
            }
            else if (Input.GetKeyDown(KeyCode.P))
            {
            }
            else if (Input.GetKeyUp(KeyCode.S))
            {
                Singleton<SoundManager>.GetInstance.SetActive(true);
            }
            else if (Input.GetKeyUp(KeyCode.T))
            {
                Hero.sword.LevelUp();
            }
            else if (Input.GetKeyUp(KeyCode.U))
            {
                // File.CreateText replaces any earlier file. The lines are written in the order
                // position, rotation, camera forward, which Tab+Y reads back in the same order.
                SavedPos = Hero.ingameModel.transform.position;
                SavedRotaiton = Hero.ingameModel.transform.rotation;
                CameraForward = Camera.main.transform.forward;
                string path = Application.persistentDataPath + "/BugTestingPosSaving";
                StreamWriter writer = File.CreateText(path);
                // The default ToString gives the parenthesised, comma-separated form that
                // ConvertStringToVector strips and splits.
                writer.WriteLine(SavedPos.ToString());
                writer.WriteLine(SavedRotaiton.ToString());
                writer.WriteLine(CameraForward.ToString());
                writer.Close();
            }
            else if (Input.GetKeyUp(KeyCode.W))
            {
                // The spawn point is 20 units along the hero's facing. For example, a hero at
                // (0,0,0) facing +z gives (0,0,20). The enemy is a normal-difficulty level-9 Skulk
                // wanderer.
                Vector3 lPos = Hero.ingameModel.transform.position + Hero.ingameModel.transform.forward * 20;
                ZoneSystem.Spawn.EnemySpawnManager.SpawnEnemyAtPos(lPos, EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Skulk, 9, EnemyData.Difficulty.Normal, EnemyData.UniqueEnemyIdentifier.NotSet);
            }
            else if (Input.GetKeyUp(KeyCode.M))
            {
                // The chest is placed 5 units ahead of the hero.
                Vector3 lPos = Hero.ingameModel.transform.position + Hero.ingameModel.transform.forward * 5;
                ZoneSystem.Spawn.ChestSpawnManager.CreateChestAtPos(lPos, EnemyData.Tribe.Fury, ChestQuality.Medium);
            }
            else if (Input.GetKeyUp(KeyCode.X))
            {
                Singleton<SoundManager>.GetInstance.SetActive(false);
            }
            else if (Input.GetKeyUp(KeyCode.Y))
            {
                string path = Application.persistentDataPath + "/BugTestingPosSaving";
                StreamReader writer = File.OpenText(path);
                Hero.ingameModel.transform.position = ConvertStringToVector(writer.ReadLine());
                Hero.ingameModel.transform.rotation = ConvertStringToQuaternion(writer.ReadLine());
                // Assigning forward rotates the camera to face the saved direction.
                Camera.main.transform.forward = ConvertStringToVector(writer.ReadLine());
                writer.Close();
            }
            else if (Input.GetKeyUp(KeyCode.Z))
            {
                //test journal new available popups
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    var exploreScr = UIController.instance.GetTopScreen() as ExploreScreen;

                    // Unity's bool conversion is false when the cast gave null, which happens when
                    // the top screen is not an ExploreScreen.
                    if (exploreScr)
                    {
                        exploreScr.AnnounceNewFeature(Strings.UI.DailyTitle, SpriteID.HighResAtlas_icon_journal_daily, SpriteID.HighResAtlas_journal_blue_background, 0.65f, new Vector2(0, 2));
                        Timer.ExecuteWithDelay(5f, () => exploreScr.AnnounceNewFeature(Strings.UI.MainQuestTitle, SpriteID.HighResAtlas_icon_journal_main, SpriteID.HighResAtlas_journal_green_background, 0.65f, new Vector2(0, 2)));
                        Timer.ExecuteWithDelay(10f, () => exploreScr.AnnounceNewFeature(Strings.UI.MissionPopup_Title, SpriteID.HighResAtlas_icon_journal_missions, SpriteID.HighResAtlas_journal_red_background, 0.65f, new Vector2(0, 1)));
                    }
                }
                else
                {
                    LootManager loot = Hero.lootManager;

                    List<Loot> toLoot = new List<Loot>();

                    // Grants exactly the XP still missing for the next level. For example, a level
                    // total of 1000 with 750 earned gives 250. At the level cap the reward is 0.
                    int xpToNextLevel = Hero.level < LevelCapData.dataSource.player.maxLevel ? Hero.currentLevelTotalXp - Hero.xp : 0;
                    Loot xpLoot = new Loot(MaterialReward.Experience(xpToNextLevel), Loot.Importance.Minor, Loot.Kind.Generic);

                    toLoot.Add(xpLoot);

                    loot.LootItems(toLoot, null, null, null);
                }
            }
            else if (Input.GetKeyUp(KeyCode.F))
            {
                // Each press adds another StatsGrabber component to the camera object.
                DorteVan.GameCamera.gameObject.AddComponent<StatsGrabber>();
            }
        }
    }

    /// <summary>
    /// Immediate-mode GUI: each GUI.Button draws the button and returns true only in the frame it
    /// is clicked.
    /// </summary>
    void OnGUIButtons()
    {
        GUI.Label(new Rect(300, 50, 100, 100), "Screen Res:" + Screen.width + "/" + Screen.height);

        if (GUI.Button(new Rect(200, 200, 200, 100), "Load Time Scene"))
        {
            // FindObjectsOfType returns only active objects, so inactive ones are not destroyed
            // before the named scene loads.
            foreach (GameObject o in GameObject.FindObjectsOfType<GameObject>())
                Destroy(o);
            Application.LoadLevel("LoadingTime");
        }

         if (GUI.Button(new Rect(400, 200, 200, 100), "triggerTests"))
         {
             foreach (GameObject o in GameObject.FindObjectsOfType<GameObject>())
                 Destroy(o);
             Application.LoadLevel("triggerTests");
             // Sound is reinitialised right after the load is requested, for only two of the four
             // scenes.
             Singleton<SoundManager>.GetInstance.ReInit();
         }

         if (GUI.Button(new Rect(600, 200, 200, 100), "ZoneLiveGameplayFlowTest"))
         {
             foreach (GameObject o in GameObject.FindObjectsOfType<GameObject>())
                 Destroy(o);
             Application.LoadLevel("ZoneLiveGameplayFlowTest");
         }

         if (GUI.Button(new Rect(800, 200, 200, 100), "DungeonLiveTestNewAngel"))
         {
             foreach (GameObject o in GameObject.FindObjectsOfType<GameObject>())
                 Destroy(o);
             Application.LoadLevel("DungeonLiveTestNewAngel");
             Singleton<SoundManager>.GetInstance.ReInit();
         }

        if (GUI.Button(new Rect(200, 400, 200, 100), "Sounds on"))
        {
            Singleton<SoundManager>.GetInstance.SetActive(true);
        }
        // Opening the tweak panel also hides these debug buttons.
        if (GUI.Button(new Rect(600, 400, 200, 100), "Movment Tweakui:" + _showMovmentTweaks))
        {
            _showMovmentTweaks = !_showMovmentTweaks;
            showDebugButtons = false;
        }

        // The empty catch swallows any exception from MobileDeviceManager, so the device label
        // below still gets its chance to draw.
        try
        {
			bool usePostEffects = MobileDeviceManager.CurrentSettings.useImageEffects;
			if (GUI.Button(new Rect(800, 400, 200, 100), "Post Effects:" + usePostEffects))
            {
                MobileDeviceManager.TogglePostEffects();
            }
        }
        catch
        {
        }

        try
        {
			GUI.Label(new Rect(10, 100, 100, 100), "Device:" + MobileDeviceManager.GetCurrentDeviceType());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Each frame reads the current value, passes it through the +/- buttons and writes the result
    /// back. For example, a ResetSpeed of 4.5 becomes 4.6 after one click on "+".
    /// </summary>
    void OnShowMovmentTweakUI()
    {
        DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().ResetSpeed = GuiButtonTweakValue(10, 400, .1f, DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().ResetSpeed, " Camera Reset Speed :");
        DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().MaxResetSpeed = GuiButtonTweakValue(10, 500, .1f, DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().MaxResetSpeed, " Camera Max Reset Speed :");
        PlayerStatus.GetInstance().MaxRunningSpeed = GuiButtonTweakValue(10, 600, .1f, PlayerStatus.GetInstance().MaxRunningSpeed, " Running Speed :");
    }

    /// <summary>
    /// aValue is returned unchanged when neither button is clicked. The minus button sits at aX,
    /// the plus button at aX+100, and the label at aX+210, aY+50.
    /// </summary>
    float GuiButtonTweakValue(int aX, int aY, float aTweakValue, float aValue, string aLabel)
    {
        float tweakedValue = aValue;
        if (GUI.Button(new Rect(aX, aY, 100, 100), "-"))
        {
            tweakedValue -= aTweakValue;
        }

        if (GUI.Button(new Rect(aX + 100, aY, 100, 100), "+"))
        {
            tweakedValue += aTweakValue;
        }

        GUI.Label(new Rect(aX + 210, aY + 50, 300, 100), aLabel + " " + tweakedValue);
        return tweakedValue;
    }

    Vector3 ConvertStringToVector(string aVectorString)
    {
        // Expects "(x, y, z)". Substring drops the first and last characters, then Split cuts at
        // the commas. For example, "(1.0, 2.5, -3.0)" gives 1, 2.5 and -3.
        string[] components = aVectorString.Substring(1, aVectorString.Length - 2).Split(',');
        float x = float.Parse(components[0]);
        float y = float.Parse(components[1]);
        float z = float.Parse(components[2]);
        return new Vector3(x, y, z);
    }

    Quaternion ConvertStringToQuaternion(string aQuaternionString)
    {
        // Uses the same format as the vector parser but with four parts, read in the x, y, z, w
        // order that Quaternion's ToString writes.
        string[] components = aQuaternionString.Substring(1, aQuaternionString.Length - 2).Split(',');
        float x = float.Parse(components[0]);
        float y = float.Parse(components[1]);
        float z = float.Parse(components[2]);
        float w = float.Parse(components[3]);
        return new Quaternion(x, y, z, w);

    }
}
