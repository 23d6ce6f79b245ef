/*
 * Provides a combat-tuning debug harness. At startup it runs a fake startup, caches the combat
 * camera's offsets and the combat action singleton, and resets the debug flags. Each frame, Update
 * counts down a delayed hero stop and plays a slice effect on the S key. While UIInterface.debugUI
 * and isActive are both set, it also fires queued swipe messages and optional auto swipes through
 * Messenger. GUILayout panels tune parry radii, demon timing, camera offsets, cut frames and
 * player swipe values by writing straight into shared singletons and combat data keys, all built
 * from the two NiceButton overloads.
 */
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using UnityEngine;

public class AngelAnimationDebugUI : MonoBehaviour {

    #region Public Members

    /// <summary>
    /// Gives the X component of the swipe sent when a queued attack time expires; at 0 the swipe
    /// direction is (0, 0).
    /// </summary>
    private int SendingDirection = 0;

    public GameObject EnemyPrefab;
    public GameObject PlayerPrefab;
    public GameObject AngelSwordTransform;
    /// <summary>
    /// Set in Start by looking up the scene object named "_ui".
    /// </summary>
    private GameObject SeltalioCamera;
    public GameObject ParryWindow;

    /// <summary>
    /// Holds working copies of the camera offset and target offset, read in Start and edited by
    /// CameraTweakUI, which writes all four back as two Vector2s at its end.
    /// </summary>
    private float originalCameraOffsetX;
    private float originalCameraOffsetY;
    private float originalTargetOffsetX;
    private float originalTargetOffsetY;

    #endregion

    #region Private Members

    /// <summary>
    /// Gates the queued and automatic swipe handling in Update, together with UIInterface.debugUI;
    /// Start sets it to false.
    /// </summary>
    private bool isActive = true;
    /// <summary>
    /// Counts frames down to GameInterface.StopHero, with -1 meaning idle. A value of n stops the
    /// hero on the nth Update after it is set: 2 becomes 1, then 0, and the stop fires. A value of
    /// 0 drops to -1 without stopping.
    /// </summary>
    private int shouldStopHero = -1;

    /// <summary>
    /// Sets the direction used by auto swipes; it starts pointing right at (1, 0) and is cycled by
    /// mouse releases in UpdateAutoSwipe.
    /// </summary>
    private Vector2 TempSwipeDir = new Vector2(1, 0);

    #endregion

    #region Slingletons/References

    /// <summary>
    /// Taken in Start from the CombatController singleton; CameraTweakUI reads and writes it, so
    /// that panel relies on Start having run.
    /// </summary>
    CombatCameraAction cameraAction;

    public CombatAction _CombatAction;
    /// <summary>
    /// Created in Awake so SetLevel has a spawner to forward to as soon as the component exists.
    /// </summary>
    TestDemons _testDemonSpawner;

    #endregion

    private void Awake()
    {
        _testDemonSpawner = gameObject.GetOrAdd< TestDemons >();
    }

    private void Start() {
        // Runs before any of the singletons below are read.
        StartUp.FakeStartUp();

        this.isActive = false;

        cameraAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();

        // Caches the offsets so the camera panel can step them as separate floats.
        originalCameraOffsetX = cameraAction.originalCameraOffset.x;
        originalCameraOffsetY = cameraAction.originalCameraOffset.y;
        originalTargetOffsetX = cameraAction.TargetOffset.x;
        originalTargetOffsetY = cameraAction.TargetOffset.y;

        _CombatAction = CombatAction.GetInstance();

        // Clears both debug flags; with debugUI false, Update skips the swipe block until the flag
        // is turned on again.
        GameInterface.debugHeroCantDie = false;
        UIInterface.debugUI = false;
        
        Singleton< DorteVan.Utility.OftenUsedObjectsCache >.GetInstance.IsUpperWorld = true;
        
        PlayerPrefab = Seltalio.data.Hero.ingameModel;
        SeltalioCamera = GameObject.Find("_ui");

        
        // ParryWindow is optional here, but ParryTweaksGui reads ParryWindow.activeSelf, so that
        // panel expects it to be assigned.
        if (ParryWindow != null) {
            ParryWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Forwards the level to the demon spawner and keeps a copy in DemonLevelSpawning.
    /// </summary>
    public void SetLevel(int aLevel)
    {
        _testDemonSpawner.SetLevel(aLevel);
        DemonLevelSpawning = aLevel;
    }

    public int DemonLevelSpawning = 1;

    /// <summary>
    /// Holds the countdown list for delayed swipes, consumed from its end, one entry at a time.
    /// </summary>
    private List< float > _TimesToSendAttacks = new List<float >();
    public List< float > TimesToSendAttacks = new List<float >();

    private void Update() {

        if (shouldStopHero != -1) {
            shouldStopHero--;
        }

        // Fires once the countdown reaches zero, then returns the counter to the idle value -1.
        if (shouldStopHero <= 0 && shouldStopHero != -1) {
            GameInterface.StopHero();
            shouldStopHero = -1;
        }

        // On S key release, plays a slice effect 3 units in front of the main camera.
        if (Input.GetKeyUp(KeyCode.S)) {
            EffectManager.GetInstance.PlayEffect(EffectEnum.Slice, Camera.main.transform.position + Camera.main.transform.forward * 3, 1);
        }

        if (UIInterface.debugUI && isActive) {


            // Only the last entry counts down, and it is removed when it reaches zero, so the
            // entry before it only starts then. For [0.5, 0.2], the 0.2 expires first and the 0.5
            // runs after it, about 0.7 s in total. At most one swipe is sent per frame.
            if (_TimesToSendAttacks.Count > 0) {
                _TimesToSendAttacks [ _TimesToSendAttacks.Count - 1 ] -= Time.deltaTime;
                if (_TimesToSendAttacks [ _TimesToSendAttacks.Count - 1 ] <= 0) {
                    Vector2 direction = new Vector2 (SendingDirection, 0);
                    // Uses integer division, so the position is the screen centre rounded down,
                    // for example (960, 540) on a 1920x1080 screen.
                    Vector2 position = new Vector2 (Screen.width/2, Screen.height/2);
                    Messenger<Vector2, Vector2>.Invoke(Messenger.MessageType.SWIPE, direction, position );
                    _TimesToSendAttacks.RemoveAt (_TimesToSendAttacks.Count - 1);
                }
            }

        
            // Automatic SWIPES
            if (AutoSwipe) {
                UpdateAutoSwipe();
            }
        }
    }

    /// <summary>
    /// AutoSwipe gates the UpdateAutoSwipe call in Update; timer accumulates seconds between auto
    /// swipes, and dir indexes the eight swipe directions.
    /// </summary>
    private bool AutoSwipe;
    private float timer = 0;
    int dir = 0;
    /// <summary>
    /// While the player is in Combat, sends a swipe once timer exceeds 0.02 s and resets it to 0,
    /// dropping the overshoot. At 60 fps, with deltaTime around 0.0167, that is one swipe every
    /// second frame, always at screen position (200, 200).
    /// </summary>
    public void UpdateAutoSwipe() {
        if (PlayerStatus.GetInstance().Status == StatusEnum.Combat) {
            timer += Time.deltaTime;
            if (timer > 0.02f) {
                Messenger<Vector2, Vector2>.Invoke(Messenger.MessageType.SWIPE, TempSwipeDir, new Vector2(200, 200));
                timer = 0;
            }
        }

        // Each left mouse release advances dir through 0..7, wrapping 7 back to 0, and turns the
        // direction 45 degrees counterclockwise from right. Diagonals are not normalized, so they
        // have length √2.
        if (Input.GetMouseButtonUp(0)) {
            dir++;
            if (dir > 7) {
                dir = 0;
            }

            if (dir == 0) { TempSwipeDir = new Vector2(1, 0); }
            if (dir == 1) { TempSwipeDir = new Vector2(1, 1); }
            if (dir == 2) { TempSwipeDir = new Vector2(0, 1); }
            if (dir == 3) { TempSwipeDir = new Vector2(-1, 1); }
            if (dir == 4) { TempSwipeDir = new Vector2(-1, 0); }
            if (dir == 5) { TempSwipeDir = new Vector2(-1, -1); }
            if (dir == 6) { TempSwipeDir = new Vector2(0, -1); }
            if (dir == 7) { TempSwipeDir = new Vector2(1, -1); }
        }
    }

#region GUI

    public float originalWidth = 640;
    public float originalHeight = 400;

    private bool showAngelGUI;
    private bool showAngelCutFramesGUI;
    private bool showDemonGUI;
    private bool showCameraWindowGUI;
    private bool showParryWindowGUI;

    private Vector3 scale;

    void OnGUI()
    {
        return;
    }

    /// <summary>
    /// Snapshots all six parry values before the steppers run, so the comparison below can detect
    /// any edit made in this pass.
    /// </summary>
    private void ParryTweaksGui()
    {
        float PreviousEasyRadiusForParry = CombatAction.GetInstance().EasyRadiusForParry;
        float PreviousEasyAngelForPerfectParry = CombatAction.GetInstance().EasyAngelForPerfectParry;
        float PreviousMediumRadiusForParry = CombatAction.GetInstance().MediumRadiusForParry;
        float PreviousMediumAngelForPerfectParry = CombatAction.GetInstance().MediumAngelForPerfectParry;
        float PreviousHardRadiusForParry = CombatAction.GetInstance().HardRadiusForParry;
        float PreviousHardAngelForPerfectParry = CombatAction.GetInstance().HardAngelForPerfectParry;

        // Reads CombatManager.currentEnemy, so this panel needs a current enemy.
        GUILayout.TextArea("Demon Level: " + Seltalio.data.CombatManager.currentEnemy.level, new GUILayoutOption[] { GUILayout.Width(100) });
        GUILayout.Space(100);
        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();
        // The steppers show each value doubled and halve the result. A step of 5 on screen is
        // therefore 2.5 in storage: a stored 10 shows as 20, and + gives 25, stored as 12.5.
        CombatAction.GetInstance().EasyRadiusForParry = NiceButton(0, 0, CombatAction.GetInstance().EasyRadiusForParry * 2, 5, "Easy Parry") / 2;
        CombatAction.GetInstance().EasyAngelForPerfectParry = NiceButton(0, 0, CombatAction.GetInstance().EasyAngelForPerfectParry * 2, 5, "Easy Perfect Parry") / 2;
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        CombatAction.GetInstance().MediumRadiusForParry = NiceButton(0, 0, CombatAction.GetInstance().MediumRadiusForParry * 2, 5, "Medium Parry") / 2;
        CombatAction.GetInstance().MediumAngelForPerfectParry = NiceButton(0, 0, CombatAction.GetInstance().MediumAngelForPerfectParry * 2, 5, "Medium Perfect Parry") / 2;
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        CombatAction.GetInstance().HardRadiusForParry = NiceButton(0, 0, CombatAction.GetInstance().HardRadiusForParry * 2, 5, "Hard Parry") / 2;
        CombatAction.GetInstance().HardAngelForPerfectParry = NiceButton(0, 0, CombatAction.GetInstance().HardAngelForPerfectParry * 2, 5, "Hard Perfect Parry") / 2;
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        // Each tier is compared with its own values taken before editing, so attacks are reset
        // only after a change.
        if (PreviousEasyRadiusForParry != CombatAction.GetInstance().EasyRadiusForParry || PreviousEasyAngelForPerfectParry != CombatAction.GetInstance().EasyAngelForPerfectParry ||
            PreviousMediumRadiusForParry != CombatAction.GetInstance().MediumRadiusForParry || PreviousMediumAngelForPerfectParry != CombatAction.GetInstance().MediumAngelForPerfectParry ||
            PreviousHardRadiusForParry != CombatAction.GetInstance().HardRadiusForParry || PreviousHardAngelForPerfectParry != CombatAction.GetInstance().HardAngelForPerfectParry)
        {
            CombatAction.GetInstance().ResetAttacks();
        }

        GUILayout.Space(20);

        // Toggles the parry window object; the label shows its state before the click.
        if (GUILayout.Button("Parry Window(" + ParryWindow.activeSelf + ")", new GUILayoutOption[] { GUILayout.Height(75), GUILayout.Width(150) }))
        {
            ParryWindow.SetActive(!ParryWindow.activeSelf);
        }

        // Flips the effect manager's isActive flag, which the caption reports as Parry Effects.
        if (GUILayout.Button("Parry Effects(" + EffectManager.GetInstance.isActive + ")", new GUILayoutOption[] { GUILayout.Height(75), GUILayout.Width(150) }))
        {
            EffectManager.GetInstance.isActive = !EffectManager.GetInstance.isActive;
        }
    }

    /// <summary>
    /// Returns aValue minus or plus aMargin on the frame "-" or "+" is clicked, and aValue
    /// unchanged otherwise; aX and aY are not used. The label shows the result, and the caller must
    /// store the returned value for the edit to persist.
    /// </summary>
    private float NiceButton(float aX, float aY, float aValue, float aMargin, string aCaption)
    {
        GUILayout.BeginHorizontal(GUI.skin.box, new GUILayoutOption[] { GUILayout.Width(350) }
        );
        if (GUILayout.Button("-", new GUILayoutOption[] { GUILayout.Height(75), GUILayout.Width(75) }))
        {
            aValue -= aMargin;
        }

        if (GUILayout.Button("+", new GUILayoutOption[] { GUILayout.Height(75), GUILayout.Width(75) }))
        {
            aValue += aMargin;
        }

        GUILayout.Label(aCaption + ": " + aValue);
        GUILayout.EndHorizontal();

        return aValue;
    }

    /// <summary>
    /// Returns true only on the frame Toggle is pressed and leaves the flip to the caller. The
    /// layout group is closed before that early return.
    /// </summary>
    private bool NiceButton(bool aValue, string aCaption)
    {
        GUILayout.BeginHorizontal(GUI.skin.box, new GUILayoutOption[] { GUILayout.Width(350) }
        );

        if (GUILayout.Button("Toggle", new GUILayoutOption[] { GUILayout.Height(75), GUILayout.Width(150) }))
        {
            GUILayout.EndHorizontal();
            return true;
        }

        GUILayout.Label(aCaption + ": " + aValue);
        GUILayout.EndHorizontal();
        return false;
    }

    /// <summary>
    /// Each demon timing key follows the same pattern: snapshot, step, write back, then call
    /// UpdateSpeeds only if the stored value changed.
    /// </summary>
    private void DemonTweaksGui()
    {
        // Sets the step size for the global demon attack speed.
        float roundingValue = 0.05f;

        GUILayout.Space(100);

        float PreviousSpeed = Seltalio.data.CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed");
        Seltalio.data.CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"), roundingValue, "Global Speed"));
        if (PreviousSpeed != Seltalio.data.CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"))
        {
            _CombatAction.UpdateSpeeds();
        }

        //DEMON WINDOW BETWEEN ATTACKS

        float PreviousWindow = Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenAttackGlobal");
        // The stepper works on the negated value and the result is negated back, so "+" lowers the
        // stored value and "-" raises it. For a stored 10, the stepper shows -10, + gives -9, and
        // 9 is stored.
        float Modifier = -Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenAttackGlobal");
        Seltalio.data.CombatManager.GetCombatData().Set("FrameBetweenAttackGlobal", -NiceButton(0, 0, Modifier, 1, "Time Between Attacks"));
        if (PreviousWindow != Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenAttackGlobal"))
        {
            _CombatAction.UpdateSpeeds();
        }

        //DEMON WINDOW BETWEEN SEQUENCE

        float PreviousSequence = Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenSequenceGlobal");
        // Uses the same negation as the attack window, so "+" shortens the time between sequences
        // by one.
        float ModifierSequence = -Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenSequenceGlobal");
        Seltalio.data.CombatManager.GetCombatData().Set("FrameBetweenSequenceGlobal", -NiceButton(0, 0, ModifierSequence, 1, "Time Between Sequence"));
        if (PreviousSequence != Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenSequenceGlobal"))
        {
            _CombatAction.UpdateSpeeds();
        }

        //DEMON WINDOW BETWEEN Finished Attack

        float PreviousWindowFinisishedAttack = Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenFinishedAttacksGlobal");
        // Uses the same negation again for the window between finished attacks.
        float ModifierFinisishedAttack = -Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenFinishedAttacksGlobal");
        Seltalio.data.CombatManager.GetCombatData().Set("FrameBetweenFinishedAttacksGlobal", -NiceButton(0, 0, ModifierFinisishedAttack, 1, "Time Between FinishedAttacks"));
        if (PreviousWindowFinisishedAttack != Seltalio.data.CombatManager.GetCombatData().GetFloat("FrameBetweenFinishedAttacksGlobal"))
        {
            _CombatAction.UpdateSpeeds();
        }

        // Toggles EnemyAiPaused. Unpausing clears the opponent's StunTimer to -1 and advances its
        // state; pausing pushes a stun ActionState first and then advances. Both paths need
        // _CombatAction._CurOpponent to be set.
        if (NiceButton(GameHandler.GetInstance.EnemyAiPaused, "Combat"))
        {
            GameHandler.GetInstance.EnemyAiPaused = !GameHandler.GetInstance.EnemyAiPaused;
            if (!GameHandler.GetInstance.EnemyAiPaused)
            {
                _CombatAction._CurOpponent.StunTimer = -1;
                _CombatAction._CurOpponent.SetNextState();
            }
            else
            {
                _CombatAction._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN, true, new ActionStateParms()));
                _CombatAction._CurOpponent.SetNextState();
            }
        }

        // Flips GameInterface.debugEnemyCantDie, shown with its current value.
        if (NiceButton(GameInterface.debugEnemyCantDie, "Enemy Cant Die"))
        {
            GameInterface.debugEnemyCantDie = !GameInterface.debugEnemyCantDie;
        }
    }

    /// <summary>
    /// Edits the cached offset copies and writes them back into cameraAction at the end of every
    /// call, even when nothing was clicked. Any change made to those camera offsets after Start is
    /// therefore replaced by the cached values.
    /// </summary>
    private void CameraTweakUI()
    {
        GUILayout.Space(100);
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        originalCameraOffsetX = NiceButton(0, 0, originalCameraOffsetX, 0.25f, "Camera X");
        originalCameraOffsetY = NiceButton(0, 0, originalCameraOffsetY, 0.25f, "Camera Y");

        originalTargetOffsetX = NiceButton(0, 0, originalTargetOffsetX, 0.25f, "Rotation X");
        originalTargetOffsetY = NiceButton(0, 0, originalTargetOffsetY, 0.25f, "Rotation Y");

        // Steps DistanceForTweaking directly on the camera action in 0.25 increments, without a
        // cached copy.
        cameraAction.DistanceForTweaking = NiceButton(0, 0, cameraAction.DistanceForTweaking, 0.25f, "Distance");

        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        // Shake powers step by 0.025 and CameraAttackSpeed by 0.3. The key strings are used as
        // they stand and must match the combat data keys exactly.
        Seltalio.data.CombatManager.GetCombatData().Set("BigShakePower", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("BigShakePower"), 0.025f, "Big Hit Shake"));
        Seltalio.data.CombatManager.GetCombatData().Set("SmalShakePower", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("SmalShakePower"), 0.025f, "Smal Hit Shake"));
        Seltalio.data.CombatManager.GetCombatData().Set("CameraAttackSpeed", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("CameraAttackSpeed"), 0.3f, "Attack Power"));
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        // The flag is stored as a float, and only exactly 1 reads as on; any other value shows as
        // off, and a toggle then writes 1.
        float doCameraMotionOnWrath = Seltalio.data.CombatManager.GetCombatData().GetFloat("UseCameraMotionOnWrath");
        bool doCameraMotionOnWrathBool = false;
        if (doCameraMotionOnWrath == 1)
            doCameraMotionOnWrathBool = true;
        if (NiceButton(doCameraMotionOnWrathBool, "Wrath Motion")) {
            if (doCameraMotionOnWrathBool)
                Seltalio.data.CombatManager.GetCombatData().Set("UseCameraMotionOnWrath", 0);
            else
                Seltalio.data.CombatManager.GetCombatData().Set("UseCameraMotionOnWrath", 1);
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        // Replaces GUI.skin after this panel, so controls drawn later in the same GUI pass use
        // bighsliderskin.
        GUI.skin = bighsliderskin;

        cameraAction.originalCameraOffset = new Vector2(originalCameraOffsetX, originalCameraOffsetY);
        cameraAction.TargetOffset = new Vector2(originalTargetOffsetX, originalTargetOffsetY);
    }

    /// <summary>
    /// Shows the global frame count for blocking a new attack plus one offset per angel attack
    /// direction, in two columns of four.
    /// </summary>
    private void AngelTweaksCutFramesGui()
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Space(100);

        CombatAction.GetInstance().AmountOfFramesToBlockNewAttack = NiceButton(0, 0, CombatAction.GetInstance().AmountOfFramesToBlockNewAttack, 1, "Frames to block, until new attack");

        // Read after the global stepper, so the captions below use the value edited in this pass.
        float baseValue = CombatAction.GetInstance().AmountOfFramesToBlockNewAttack;
        // The nodes come from the hero's combat sequence loader, and each OffsetCutFrame is
        // written straight back onto its node.
        CombatSequenceLoader combatSeq = CombatAction.GetInstance()._Hero.GetCombatSequenceLoader();

        NodeSys.AnimNode node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRight);
        // The caption sum is built from the offset read before its stepper runs. With a base of 4
        // and an offset of 2, it shows (6) even on the frame + raises the offset to 3; the
        // stepper's own label shows 3.
        float localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightUp);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackUp);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftUp);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");


        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Space(100);

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeft);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftDown);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackDown);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");

        node = combatSeq.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightDown);
        localValue = node.OffsetCutFrame;
        node.OffsetCutFrame = NiceButton(0, 0, node.OffsetCutFrame, 1, "Frames To Block on " + node.AnimationType + "(" + (baseValue + localValue) + ")");


        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Draws nothing while queued attack times are pending, so these values cannot change during a
    /// queued swipe run.
    /// </summary>
    private void AngelTweaksGui()
    {
        // Sets the step size for the player's global attack speed.
        float roundingValue = 0.05f;

        if(_TimesToSendAttacks.Count == 0)
        {
            
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            GUILayout.Space(100);

            Seltalio.data.CombatManager.GetCombatData().Set("PlayerAttackSpeed", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed"), roundingValue, "Global Speed"));
            Seltalio.data.CombatManager.GetCombatData().Set("CombatSwipeLength", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("CombatSwipeLength"), 0.25f, "Swipe Length"));
            Seltalio.data.CombatManager.GetCombatData().Set("RandomSliceValue", NiceButton(0, 0, Seltalio.data.CombatManager.GetCombatData().GetFloat("RandomSliceValue"), 0.25f, "Random Angel Value For Swipe"));

            // Copies the stored swipe length into InputManager on every call, so the swipe
            // threshold follows the combat data value.
            InputManager.GetInstance.ProcentToCountAsSwipe = Seltalio.data.CombatManager.GetCombatData().GetFloat("CombatSwipeLength");

            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Space(100);
            
            if (NiceButton(GameInterface.debugHeroCantDie, "Hero Cant Die"))
            {
                GameInterface.debugHeroCantDie = !GameInterface.debugHeroCantDie;
            }
            // Treats auto attack as on whenever TimeToSend is not -1, and leaves the switch itself
            // to ToggleTimeToSend.
            bool AutoAttack = false;
            if (InputManager.GetInstance.TimeToSend != -1)
            {
                AutoAttack = true;
            }
            if (NiceButton(AutoAttack, "AutoAttack"))
            {
                InputManager.GetInstance.ToggleTimeToSend();
            }

            // The WrathMode row shows and flips DebugTurnOffWrath on the combat action.
            if (NiceButton(CombatAction.GetInstance().DebugTurnOffWrath, "WrathMode"))
            {
                CombatAction.GetInstance().DebugTurnOffWrath = !CombatAction.GetInstance().DebugTurnOffWrath;
            }
            
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// Holds the skin that CameraTweakUI assigns to GUI.skin at the end of its pass.
    /// </summary>
    public GUISkin bighsliderskin;
#endregion

}
