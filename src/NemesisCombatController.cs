/*
 * Runs two scripted fights against the nemesis through cutscene players: a tutorial fight and a
 * parry duel. At game start LoadUpFight may create and load the tutorial cutscene early and
 * subscribes ListenToQuest, which starts nemesis paths as tutorials begin. StartCombat or
 * StartTutorialCombat then plays a cutscene, and from there Update plus the [CutsceneMessage]
 * handlers drive it by jumping between labels. State is shared through flags: endTutorial makes
 * the next loop message switch to the run-away labels, and the dissolve callback sets
 * destroyCutsceneObjects so Update tears the player down and CutsceneDone restores the nemesis.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Cinematics;
using DorteVan;

public class NemesisCombatController : MonoBehaviour {
    public bool showDebug = false;

    #region Variables
    private bool hasStartedCombat = false;
    private CutsceneObject cutsceneObj;

    string search;
    private GameObject nemesisObject = null;
    private Animation nemesisAnimator = null;

    private Vector2 scroll = Vector3.zero;

    private readonly string AttackRight = "attack_right_down_v006";
    private readonly string AttackLeft = "attackleftdown_v065";
    private readonly string ParrieRight = "parried_right_down_v006";
    private readonly string ParrieLeft = "parriedleftdown_v013";
    private string nemesisCurrentAttack = string.Empty;
    private bool killEnemy = false;
    private bool hasKilledEnemy = false;

    /// <summary>
    /// Windows on the nemesis attack clip's playback time in seconds, with x as the start and y as
    /// the end, both exclusive. Parries and kills count only inside them, for example a left-attack
    /// time of 1.1 passes and 1.2 does not.
    /// </summary>
    private Vector2 leftParryTime = new Vector2(1.08f, 1.2f);
    private Vector2 rightParryTime = new Vector2(0.95f, 1.08f);
    /// <summary>
    /// Cutscene label names, filled by StartCombat in the same order as EnemyAttacks, so
    /// (int)EnemyAttacks.DIE = 6 picks "Die" and PARRIED_LEFT = 5 picks "ParriedLeft".
    /// </summary>
    private List<string> enemyAttacks = new List<string>();

    private bool isTutorial = false;

    private bool endTutorial = false;
    private bool hasEndedTutorial = false;

    private float removeCutsceneTime = -1;
    private float destroyCutsceneObjectsTime = -1;

    private bool removeCutscene = false;
    private bool destroyCutsceneObjects = false;

    private bool hasAddedTutorialListener = false;

    /// <summary>
    /// Latches true once a tutorial with id None starts. After that ListenToQuest no longer moves
    /// the nemesis.
    /// </summary>
    private bool activeSinceCombat = false;
    #endregion

    #region Setups
    /// <summary>
    /// Each value is an index into enemyAttacks, so the order here must match the Add calls in
    /// StartCombat.
    /// </summary>
    private enum EnemyAttacks
    {
        ATTACK_RIGHT = 0,
        ATTACK_LEFT = 1,
        UNIQUE_ATTACK_RIGHT = 2,
        UNIQUE_ATTACK_LEFT = 3,
        PARRIED_RIGHT = 4,
        PARRIED_LEFT = 5,
        DIE = 6,
        DISSOLVE = 7
    }

    private void Start() {
        GameInterface.onStartGame += LoadUpFight;
    }

    /// <summary>
    /// True when the profile marks the tutorial as finished, or when a current tutorial exists
    /// whose id is neither None nor Running.
    /// </summary>
    private bool isTutorialOver()
    {
        if(Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            return true;
        }
        else if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.None && TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.Running)
        {
            return true;
        }

        return false;
    }

    private void LoadUpFight()
    {
        // Unsubscribes itself first, so the setup runs once per subscription made in Start.
        GameInterface.onStartGame -= LoadUpFight;


        if (isTutorialOver() == false)
        {
            TutorialManager.tutorialStarted += ListenToQuest;
            // Recorded so OnDestroy unsubscribes only what was subscribed here.
            hasAddedTutorialListener = true;
                if (TutorialManager.currentTutorial != null)
                {
                // The early cutscene is created only while the tutorial is not over and the
                // current tutorial is not RunToTheTower.
                if (TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.RunToTheTower)
                {
                    // With preloading or async loading the tutorial fight's cutscene is created and
                    // loaded now, and StartTutorialCombat then skips creating it.
                    if (MobileDeviceManager.CurrentSettings.useCutscenePreloading || Cinematics.CutsceneObject.useAsyncLoading)
                    {
                        this.cutsceneObj = Cinematics.Cutscene.CreateCutscenePlayer("Cutscenes/XarielDemonFight");
                        this.cutsceneObj.sceneData = new Cinematics.SceneData();
                        Cinematics.GameWrapper.nemesisGameObject.transform.position = new Vector3(0, -1000f, 0);
                        this.cutsceneObj.sceneData.anchor = this.cutsceneObj.transform;
                        this.cutsceneObj.Init();
                        this.cutsceneObj.cutscene.messageListeners.Add(gameObject);
                        this.cutsceneObj.Load();
                    }
                }
                }
                else
                {
                    Debug.LogError("Could not find the current tutorial", this.gameObject);
                }
            

        }

    }

    private void OnDestroy()
    {
        if (hasAddedTutorialListener)
        {
            TutorialManager.tutorialStarted -= ListenToQuest;
        }
    }
    #endregion
    #region Updates
    /// <summary>
    /// Tutorial mode only runs the teardown timers. Combat mode picks nemesis attacks and checks
    /// for a kill.
    /// </summary>
    private void Update() {
        if (isTutorial)
        {
            if (removeCutscene)
            {
                // The check comes before the decrement, so a timer at -1 or 0 fires on the first
                // frame its flag is set.
                if (removeCutsceneTime <= 0)
                {
                    removeCutscene = false;
                    if(cutsceneObj != null)
                    {
                        cutsceneObj.Stop();
                        Cinematics.GameWrapper.DestroyCinematicsObjects(cutsceneObj);
                        cutsceneObj = null;
                    }
                }
                removeCutsceneTime -= Time.deltaTime;
            }
            if(destroyCutsceneObjects)
            {
                // Set by the dissolve callback in TutorialDissolveEnemy. This tears down the
                // player, and CutsceneDone then reactivates the live nemesis. placeXariel is
                // cleared before DestroyPlayer(false).
                if (destroyCutsceneObjectsTime <= 0)
                {
                    destroyCutsceneObjects = false;
                    Cinematics.GameWrapper.nemesisGameObject.transform.position = new Vector3(0, -9000f, 0);
                    Cinematics.GameWrapper.nemesisGameObject.SetActive(true);
                    this.cutsceneObj.GetPlayer().cutscene.placeXariel = false;
                    this.cutsceneObj.GetPlayer().DestroyPlayer(false);
                    CutsceneDone();
                }
                destroyCutsceneObjectsTime -= Time.deltaTime;
            }
        }
        else if(hasStartedCombat && !hasKilledEnemy) {
            // A new attack starts only when the previous clip has finished. Random.Range(0, 100)
            // yields 0 to 99, so values 0 to 49 choose right, which is a half chance.
            if (!nemesisAnimator.isPlaying) {
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    nemesisAnimator.Play(AttackRight);
                    nemesisCurrentAttack = AttackRight;
                }
                else {
                    nemesisAnimator.Play(AttackLeft);
                    nemesisCurrentAttack = AttackLeft;
                }
            }
            else if (killEnemy) {
                if (nemesisCurrentAttack == AttackLeft) {
                    if (nemesisAnimator[nemesisCurrentAttack].time > leftParryTime.x && nemesisAnimator[nemesisCurrentAttack].time < leftParryTime.y) {
                        cutsceneObj.GotoLabel(enemyAttacks[(int)EnemyAttacks.DIE], true, true);
                        // Setting hasKilledEnemy stops all further attack selection in Update.
                        hasKilledEnemy = true;
                    }
                }
                else if (nemesisCurrentAttack == AttackRight && nemesisAnimator[nemesisCurrentAttack].time > rightParryTime.x && nemesisAnimator[nemesisCurrentAttack].time < rightParryTime.y) {
                    cutsceneObj.GotoLabel(enemyAttacks[(int)EnemyAttacks.DIE], true, true);
                    hasKilledEnemy = true;
                }
            }
        }
    }
    #endregion
    #region Methods
    public void StartCombat() {
        // Runs once. hasStartedCombat also blocks a later tutorial start.
        if (!hasStartedCombat) {
                // Adds this object as a message listener on the loaded player if one exists and
                // does not list it yet, otherwise on the cutscene itself.
                if (cutsceneObj != null && cutsceneObj.GetPlayer() != null)
                {
                    if (!cutsceneObj.GetPlayer().cutscene.messageListeners.Contains(gameObject))
                        cutsceneObj.GetPlayer().cutscene.messageListeners.Add(gameObject);
                }
                else if (cutsceneObj != null)
                {
                    cutsceneObj.cutscene.messageListeners.Add(gameObject);
                }

            // Preloading only ever holds the tutorial fight, so the duel cutscene is made here
            // unless it is held already.
            if (cutsceneObj == null || cutsceneObj.cutscene.name != "XarielVsDemon")
            {
                cutsceneObj = Cinematics.Cutscene.CreateCutscenePlayer("Cutscenes/XarielVsDemon");

                cutsceneObj.sceneData = new Cinematics.SceneData();
                cutsceneObj.sceneData.anchor = cutsceneObj.transform;

                // position the cinematic player 1.5m in front of this character
                cutsceneObj.transform.position = transform.position + transform.rotation * new Vector3(0, 0, 1.5f);
                var rot = cutsceneObj.transform.rotation;
                rot.SetLookRotation(transform.position - cutsceneObj.transform.position);
                cutsceneObj.Init();
                cutsceneObj.cutscene.messageListeners.Add(gameObject);
            }

            cutsceneObj.Play();

            // Appended on every StartCombat call. The run-once guard keeps the list at eight
            // entries.
            enemyAttacks.Add("AttackRight");
            enemyAttacks.Add("AttackLeft");
            enemyAttacks.Add("UniqueAttackRight");
            enemyAttacks.Add("UniqueAttackLeft");
            enemyAttacks.Add("ParriedRight");
            enemyAttacks.Add("ParriedLeft");
            enemyAttacks.Add("Die");
            enemyAttacks.Add("DissolveEnemy");
            nemesisObject = Seltalio.data.NemesisData.GetNemesis();
            nemesisAnimator = nemesisObject.GetComponent<Animation>();
            nemesisObject.transform.position = transform.position - transform.rotation * new Vector3(0, 0, 1.5f);
            // The nemesis takes the cutscene player's euler angles turned a further 270 degrees
            // about the vertical axis.
            var rotNem = nemesisObject.transform.rotation; rotNem.eulerAngles = cutsceneObj.transform.rotation.eulerAngles + new Vector3(0, 270, 0);
            var nemCon = nemesisObject.GetComponent<NemesisController>();
            nemesisObject.transform.rotation = rotNem;
            // The nemesis's own controller is switched off and its clip stopped, so Update's first
            // check sees no clip playing and starts an attack.
            nemCon.enabled = false;
            nemesisAnimator.Stop();
            hasStartedCombat = true;
            killEnemy = false;
            hasKilledEnemy = false;
        }
    }

    [CutsceneMessage]
    public void IntroComplete() {
    }

    [CutsceneMessage]
    public void AttackLeftComplete() {
        // Random.Range(0, 3) yields 0, 1 or 2, so the next label is "AttackRight", "AttackLeft" or
        // "UniqueAttackRight". Each completion handler below picks the same way.
        cutsceneObj.GotoLabel(enemyAttacks[UnityEngine.Random.Range(0, 3)], true, true);
    }

    [CutsceneMessage]
    public void AttackRightComplete() {
        cutsceneObj.GotoLabel(enemyAttacks[UnityEngine.Random.Range(0, 3)], true, true);
    }

    [CutsceneMessage]
    public void UniqueAttackRightComplete() {
        cutsceneObj.GotoLabel(enemyAttacks[UnityEngine.Random.Range(0, 3)], true, true);
    }

    [CutsceneMessage]
    public void UniqueAttackLeftComplete() {
        cutsceneObj.GotoLabel(enemyAttacks[UnityEngine.Random.Range(0, 3)], true, true);
    }

    [CutsceneMessage]
    public void ParriedLeftComplete() {
        cutsceneObj.GotoLabel(enemyAttacks[UnityEngine.Random.Range(0, 3)], true, true);
    }

    [CutsceneMessage]
    public void ParriedRightComplete() {
        cutsceneObj.GotoLabel(enemyAttacks[UnityEngine.Random.Range(0, 3)], true, true);
    }

    [CutsceneMessage]
    public void DeathComplete() {
    }

    [CutsceneMessage]
    public void CanParryRight() {

        // A right parry counters the nemesis's left attack inside its window. The nemesis then
        // plays its parried clip, and because the parry clip is now current, no further parry or
        // kill can match until Update starts a new attack after it ends.
        if (nemesisCurrentAttack == AttackLeft && nemesisAnimator[AttackLeft].time > leftParryTime.x && nemesisAnimator[AttackLeft].time < leftParryTime.y) {
            cutsceneObj.GotoLabel(enemyAttacks[(int)EnemyAttacks.PARRIED_RIGHT], true, true);
            nemesisAnimator.Play(ParrieLeft);
            nemesisCurrentAttack = ParrieLeft;
        }
    }

    [CutsceneMessage]
    public void CanParryLeft() {

        // Mirror of CanParryRight: a left parry against the right attack. The nemesis's clip is
        // stopped before the parried clip plays.
        if (nemesisCurrentAttack == AttackRight && nemesisAnimator[AttackRight].time > rightParryTime.x && nemesisAnimator[AttackRight].time < rightParryTime.y) {
            cutsceneObj.GotoLabel(enemyAttacks[(int)EnemyAttacks.PARRIED_LEFT], true, true);
            nemesisAnimator.Stop();
            nemesisAnimator.Play(ParrieRight);
            nemesisCurrentAttack = ParrieRight;
        }
    }

    [CutsceneMessage]
    public void DissolveEnemy() {
        cutsceneObj.GotoLabel(enemyAttacks[(int)EnemyAttacks.DISSOLVE], true, true);
    }
    #endregion

    public void KillEnemy() {
        killEnemy = true;
    }

    public void ListenToQuest(Tutorial startingTutorial) 
    {
        // Id None latches activeSinceCombat before the check below, so a None start itself
        // triggers nothing.
        if(startingTutorial.tutorialId == TutorialManager.TutorialId.None)
        {
            activeSinceCombat = true; 
        }

        if (!activeSinceCombat)
        {
            if (startingTutorial.tutorialId == TutorialManager.TutorialId.DailyDemon)
            {

                GameObject nemesis = Seltalio.data.NemesisData.GetNemesis();
                if (nemesis != null)
                {
                    NemesisController nemesisController = nemesis.GetComponent<NemesisController>();
                    if (nemesisController != null)
                    {

                        nemesisController.ExecTutorialPathRun03();

                        // For DailyDemon the nemesis runs path 03 and its train is moved to 3. For
                        // Running it runs path 01.
                        nemesisController.MoveTrainTo(3);
                    }
                }
            }

            if (startingTutorial.tutorialId == TutorialManager.TutorialId.Running)
            {
                GameObject nemesis = Seltalio.data.NemesisData.GetNemesis();
                if (nemesis != null)
                {
                    NemesisController nemesisController = nemesis.GetComponent<NemesisController>();
                    if (nemesisController != null)
                    {
                        nemesisController.ExecTutorialPathRun01();
                    }
                }
            }
        }
    }


    public void StartTutorialCombat() {
        if (!hasStartedCombat) {
            // Creates the tutorial cutscene here only when neither preloading nor async loading is
            // on, the same condition under which LoadUpFight skipped creating it.
            if (!MobileDeviceManager.CurrentSettings.useCutscenePreloading && !Cinematics.CutsceneObject.useAsyncLoading)
            {
                cutsceneObj = Cinematics.Cutscene.CreateCutscenePlayer("Cutscenes/XarielDemonFight");
                cutsceneObj.sceneData = new Cinematics.SceneData();
                cutsceneObj.sceneData.anchor = cutsceneObj.transform;
                cutsceneObj.Init();
                cutsceneObj.cutscene.messageListeners.Add(gameObject);
            }

            cutsceneObj.Play(false);

            isTutorial = true;
          
            hasStartedCombat = true;
            killEnemy = false;
            hasKilledEnemy = false;

            // The nemesis is hidden while the cutscene plays. An inactive nemesis is then placed
            // on the "NemesisAreanaPosition" scene locator, so CutsceneDone later reveals it
            // there.
            GameObject noObj = Seltalio.data.NemesisData.GetNemesis();
            noObj.SetActive(false);

             
            GameObject nem = Seltalio.data.NemesisData.GetNemesis();

            if (nem != null && !nem.activeSelf)
            {
                Locator loc = Locator.FindSceneLocator("NemesisAreanaPosition");

                nem.transform.position = loc.transform.position;
                nem.transform.rotation = loc.transform.rotation;
            }
        }
    }

    public void EndTutorialCombat()
    {
        endTutorial = true;
    }

    [CutsceneMessage]
    public void LoopComplete()
    {        
        // After EndTutorialCombat or TutorialDissolveEnemy sets endTutorial, the next loop end
        // jumps to the run-away label. Otherwise the loop restarts at "Start". The flag is cleared
        // and hasEndedTutorial set, so this switch happens only once.
        if(endTutorial)
        {
            hasEndedTutorial = true;
            endTutorial = false;
            cutsceneObj.GotoLabel("StartRuningAway", true, true);            
            isTutorial = true;
          
            hasStartedCombat = true;
            killEnemy = false;
            hasKilledEnemy = false;
            GameObject noObj = Seltalio.data.NemesisData.GetNemesis();
            noObj.SetActive(false);
        }
        else
        {
            cutsceneObj.GotoLabel("Start", true, true);
        }
    }

    [CutsceneMessage]
    public void LoopBreak()
    {
        // Does the same switch as LoopComplete when the loop is broken. Without a pending end it
        // does nothing, so the cutscene carries on.
        if (endTutorial)
        {
            hasEndedTutorial = true;
            endTutorial = false;
            cutsceneObj.GotoLabel("StartRuningAway", true, true);          
            isTutorial = true;
         
            hasStartedCombat = true;
            killEnemy = false;
            hasKilledEnemy = false;

            GameObject noObj = Seltalio.data.NemesisData.GetNemesis();
            noObj.SetActive(false);
        }
    }

    [CutsceneMessage]
    public void LoopAttack()
    {
        // Does the same switch as LoopComplete, but goes to the run-away label that follows an
        // attack hit. It does nothing without a pending end.
        if (endTutorial)
        {
            hasEndedTutorial = true;
            endTutorial = false;
            cutsceneObj.GotoLabel("StartRuningAwayAttackHit", true, true);            
            isTutorial = true;
           
            hasStartedCombat = true;
            killEnemy = false;
            hasKilledEnemy = false;

            GameObject noObj = Seltalio.data.NemesisData.GetNemesis();
            noObj.SetActive(false);
        }
    }

    /// <summary>
    /// Reveals the nemesis and re-enables its NemesisController only when the nemesis is inactive,
    /// then hides the cutscene's own "Nemesis" track objects.
    /// </summary>
    public void CutsceneDone()
    {
        GameObject nemesis = Seltalio.data.NemesisData.GetNemesis();
        if (nemesis != null && !nemesis.activeSelf)
        {
            nemesis.SetActive(true);
            NemesisController nemesisController = nemesis.GetComponent<NemesisController>();

            if (nemesisController != null)
            {
                nemesisController.enabled = true;
            }
        }

        if (cutsceneObj != null && cutsceneObj.cutscene != null)
        {
            for (int i = 0; i < cutsceneObj.cutscene.tracks.Count; i++)
            {
                if (cutsceneObj.cutscene.tracks[i].name == "Nemesis")
                {
                    cutsceneObj.cutscene.tracks[i].GetTargetObject().SetActive(false);
                }
            }
        }


        if (cutsceneObj != null && cutsceneObj.cutscene != null)
        {
            for (int i = 0; i < cutsceneObj.cutscene.tracks.Count; i++)
            {
                if (cutsceneObj.cutscene.tracks[i].name == "Nemesis")
                {
                    if(cutsceneObj.cutscene.tracks[i].GetTargetObject() != null)
                    {
                        cutsceneObj.cutscene.tracks[i].GetTargetObject().SetActive(false);
                    }
                }
            }
        }
    }

    
    [CutsceneMessage]
    public void TutorialDissolveEnemy()
    {
        // hasEndedTutorial keeps a dissolve after the run-away switch from queuing a second one.
        if (!hasEndedTutorial)
        {
            endTutorial = true;
        }

        if (cutsceneObj != null)
        {
            // Looks for tracks named "FuryWanderer" on the loaded player and dissolves each one's
            // EnemyController, adding a blood effect and disabling its aggro.
            for (int i = 0; i < cutsceneObj.GetPlayer().cutscene.tracks.Count; i++)
            {
                if (cutsceneObj.GetPlayer().cutscene.tracks[i].name == "FuryWanderer")
                {
                    EnemyController ec = cutsceneObj.GetPlayer().cutscene.tracks[i].GetTargetObject().GetComponent<EnemyController>();
                    if(ec != null)
                    {
                        // When the dissolve finishes the cutscene ends and Update then tears the
                        // player down and restores the nemesis. The cutscene demon is not the
                        // combat enemy, so the combat enemy's checks are skipped.
                        ec.DissolveEnemy(delegate { cutsceneObj.EndCutscene(); destroyCutsceneObjects = true; }, true, true);

                        Transform spineJoint = ec.gameObject.transform.FindInChildren("charName_spine_low_jnt");
                        // When the spine joint is absent, null is passed as the effect target.
                        GameObject effectBile = (spineJoint != null) ? spineJoint.gameObject : null;

                        EffectManager.GetInstance.StartBloodEffectOnEnemy(HeroController.STATE_ATTACK_RIGHT, ec.gameObject, effectBile);
                        AggroRange aggro = ec.GetComponent<AggroRange>();
                        if(aggro != null)
                        {
                            aggro.enabled = false;
                        }
                    }
                }
            }
        }
    }
}
