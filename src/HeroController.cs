/*
 * Runs the player hero in combat through pending ActionState events held in an
 * ActionStateController. PushEvent adds states. Update pops the next one whenever the playing clip
 * has stopped or a cancelling state was pushed, and ProcessNextEvent turns each popped state into
 * animations, sounds, camera moves, effects and damage. Swipes enter through DoAttack and
 * DoParryAgainstSide, which map a swipe direction to a mirrored attack state. Callers can gate
 * input with GetAllowedToDoNewAttack, IsAnimationBlockingSwipe and IsHeroStunned, which all judge
 * by the time of the playing clip. Wrath is entered and left through the CombatManager events
 * subscribed in Init, and two countdown fields advanced by Update time the finishing blow and the
 * end of the opponent's stun. Init must run before any attack state is processed, and UnSubscribe
 * must pair with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Seltalio.UI;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using DorteVan;
using DorteVan.Utility;
using Seltalio.data;

/**
 * A Hero is controlled by a set of HeroEvents. A set of event is pushed and a HeroEvent is poped
 * to be played. If a new event is pushed and it cancels preceding events. Those events can be
 * pushed again at the cost of a little performance. Each HeroEvents is responsible for causing the
 * neccesary HeroState. It is, at it's simplest, an animation to be played.
 * A HeroEvent can have other states to transition to and also trigger animations, effects and gaming
 * sequences.
 */
public class HeroController
{
    /// <summary>
    /// Cache behind lzAnim. It is null until the property is first read, and then holds the
    /// LazyAnimationList of whatever hero model was current at that moment. Nothing resets it,
    /// including Reset, so a later change of Hero.ingameModel is not picked up here.
    /// </summary>
    private LazyAnimationList _lzAnim;
    /// <summary>
    /// Never assigned in this class, so it keeps the int default 0. Every attack branch of
    /// ProcessNextEvent stores true under this key in the state's parameters.
    /// </summary>
    public static int EVENT_IS_ATTACKING;
    /// <summary>
    /// Graph of animation nodes for the hero's attacks. The side and diagonal attack branches ask
    /// it for the node of an ActionType, and GetAllowedToDoNewAttack reads that node's
    /// OffsetCutFrame.
    /// </summary>
    public CombatSequenceLoader CombatSequenceLoaderAngel = new CombatSequenceLoader("DorteVan/CombatSequenceGraph/AngelNode");
    /// <summary>
    /// State names are compared with ActionState.GetName() in ProcessNextEvent and Update. A popped
    /// state whose name matches no branch still triggers the two sounds every state gets, and
    /// receives empty parameters if it has none.
    /// </summary>
    public static string STATE_WIN = "Win";
    public static string STATE_IDLE = "Idle";
    public static string STATE_PARRY = "Parry";
    public static string STATE_HIT_LEFT = "HitLeft";
    public static string STATE_HIT_RIGHT = "HitRight";
    public static string STATE_HIT_UP = "HitUp";
    public static string STATE_DIE = "Die";
    public static string STATE_ATTACK_LEFT = "AttackLeft";
    public static string STATE_ATTACK_LEFT_COMBO = "AttackLeftCombo";
    public static string STATE_ATTACK_UP = "AttackUp";
    public static string STATE_ATTACK_DOWN = "AttackDown";
    public static string STATE_ATTACK_RIGHT = "AttackRight";
    public static string STATE_ATTACK_RIGHT_DOWN = "AttackRightDown";
    public static string STATE_ATTACK_RIGHT_UP = "AttackRightUp";
    public static string STATE_ATTACK_RIGHT_COMBO = "AttackRightCombo";
    public static string STATE_ATTACK_HARD_HIT_UP_COMBO = "AttackHardHitUpCombo";
    public static string STATE_ATTACK_LEFT_PIVOT = "AttackLeftPivot";
    public static string STATE_ATTACK_RIGHT_PIVOT = "AttackRightPivot";
    public static string STATE_ATTACK_LEFT_DOWN = "AttackLeftDown";
    public static string STATE_ATTACK_LEFT_UP = "AttackLeftUp";
	
    public static int EVENT_DAMAGE_VALUE = 2;
    public static int EVENT_WAS_PARRY = 3;
    public static int EVENT_ATTACK_RIGHT = 7;
    /// <summary>
    /// Attacks registered through AddAttack, kept in order. The down and up branches of
    /// ProcessNextEvent index it directly at 0 and 3, so it must hold at least four entries before
    /// those states are processed, or the indexing throws ArgumentOutOfRangeException. Reset
    /// empties it.
    /// </summary>
    private List<CombatAttack>	_Attacks = new List<CombatAttack>();
    /// <summary>
    /// Seconds since the last hit, or -1 before any hit. DoDamage sets it to 0, and from then on
    /// Update adds TimeHandler's delta every frame in which the hero is not in the Die state.
    /// </summary>
    private float _TimeSinceHit = -1f;
    private float _TimeToTriggerBigHitAfterAttack = 3.8f;
    /// <summary>
    /// Pending states. ProcessNextEvent treats a null Peek as empty and fills it with Idle or Die
    /// before calling Pop, so Pop always has something to return.
    /// </summary>
    private ActionStateController _EventStack = new ActionStateController();
    /// <summary>
    /// State popped last by ProcessNextEvent, null until the first pop. Update's death checks skip
    /// while it is null.
    /// </summary>
    private ActionState _CurrentState;
    private CombatAttack _CurrentAttack;

    /// <summary>
    /// Set when a cancelling state is pushed, or by Reset. Update then processes the next event at
    /// once instead of waiting for the playing clip to stop, and it clears the flag before
    /// processing.
    /// </summary>
    private bool _NextState = false;
    private string _CurrentAnimName = string.Empty;
    /// <summary>
    /// Clip name and countdown used by PlayAnimationAfterTime and HandleDelayParryUpdate. A
    /// countdown of -1 means no delayed clip is pending.
    /// </summary>
    private string _AnimationToPlayAfterTime = string.Empty;
    private float _TimerForAnimationToPlayAfterTime = -1;
    /// <summary>
    /// Last attack or parry started, returned by GetLastAttackState. Swings record the state name,
    /// such as AttackLeft, but parries record the clip name, such as parryRightAttack.
    /// </summary>
    private string LastAttackState = string.Empty;
    /// <summary>
    /// Countdown in seconds, with -1 meaning idle. Update decrements it with Time.deltaTime. At
    /// zero it advances the opponent, pushes STATE_STUN_END on it and restores the speed of the
    /// hero's last clip to 1.
    /// </summary>
    public float _TimerToPushEndWrathStateToDemon = -1;
    /// <summary>
    /// Window in seconds after wrath ends during which a finished attack counts as the wrath
    /// finishing hit, with -1 meaning not listening. AngelRageMode(false) opens it at 2, Update
    /// counts it down, and OnAttackDone or DoFinalBlow close it early.
    /// </summary>
    public float ListenForWrathFinishingHit = -1;
    /// <summary>
    /// Seconds per animation frame at 24 frames per second, about 0.0417. Frame counts from combat
    /// data and from opponents are multiplied by it to get clip times.
    /// </summary>
    private float FRAMETIME = 1 / 24f;
    private bool PivotAttacksEnabled;
    /// <summary>
    /// Fetched in Init from the CombatController singleton. The attack branches of ProcessNextEvent
    /// call it without a null check, so Init has to run before any attack state is processed.
    /// </summary>
    private CombatCameraAction _CombatCameraAction;
    
    public Seltalio.data.CombatManager.Hit NextHit;
    private float MAX_HITS_ARMOUR = 6;
    private float ArmourHits;
    private bool DestroyArmour = false;

    /// <summary>
    /// Read anew on every use, so it always follows the current Hero.ingameModel, unlike the cached
    /// lzAnim.
    /// </summary>
    private GameObject _HeroGameObject { get { return Seltalio.data.Hero.ingameModel; } }

    /// <summary>
    /// Fetches the LazyAnimationList component on first read and returns the cached one afterwards.
    /// Callers index it by clip name to read or set time, speed and enabled, and query it with
    /// IsPlaying.
    /// </summary>
    public LazyAnimationList lzAnim {
        get {
            if (_lzAnim == null) {
                _lzAnim = Seltalio.data.Hero.ingameModel.GetComponent<LazyAnimationList>();
            }
            return _lzAnim;
        }
    }

    /// <summary>
    /// Subscribes three handlers to the CombatManager events for wrath start, wrath end and player
    /// hit. UnSubscribe removes exactly these. Because C# events accept duplicates, calling Init
    /// twice without UnSubscribe in between would run each handler twice per event.
    /// </summary>
    public void Init()
    {
		Seltalio.data.CombatManager.onWrathEnd += OnRageLost;
        Seltalio.data.CombatManager.onWrathStart += OnRageEnter;		
        Seltalio.data.CombatManager.onHitPlayer += HeroDamagedCallbackFromSeltalio;
	 
        _CombatCameraAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();

        // Starts with no wrath finishing window open.
        ListenForWrathFinishingHit = -1;

        // The unsheath animation is skipped when there is no current enemy or the enemy is
        // sequential. While it plays, IsAnimationBlockingSwipe returns true.
        if (Seltalio.data.CombatManager.currentEnemy != null && !Seltalio.data.CombatManager.currentEnemy.sequential) {
            PlayAnim(BaseAction.ActionType.AngelUnshetWeapon);
        }
    }
    /// <summary>
    /// Removes the handlers added by Init. Removing a handler that was never added does nothing for
    /// C# events, so a second call is harmless.
    /// </summary>
    public void UnSubscribe() {

        Seltalio.data.CombatManager.onWrathEnd -= OnRageLost;
        Seltalio.data.CombatManager.onWrathStart -= OnRageEnter;
        Seltalio.data.CombatManager.onHitPlayer -= HeroDamagedCallbackFromSeltalio;
    }

    public void ShakeItBaby()
    {
    }

    /// <summary>
    /// Linear search that returns the first registered attack whose ActionType matches, or null
    /// when none does. With duplicates the earlier entry wins. The side and diagonal branches use
    /// it, so _CurrentAttack ends up null when the matching attack was never added.
    /// </summary>
    public CombatAttack GetAttackFromActionType(BaseAction.ActionType aActionType)
    {
        for (int i = 0; i < _Attacks.Count; i++)
        {
            if (_Attacks[i].GetActionType() == aActionType)
            {
                return _Attacks[i];
            }
        }

        return null;
    }
    public CombatSequenceLoader GetCombatSequenceLoader()
    {
        return CombatSequenceLoaderAngel;
    }

    /// <summary>
    /// Appends without checking for duplicates. Registration order matters, because the down and up
    /// attacks are taken by index 0 and 3.
    /// </summary>
    public void AddAttack(CombatAttack aAttack)
    {
        _Attacks.Add(aAttack);
    }

    private void PlayAnim(BaseAction.ActionType aBaseAnimAction, bool aShouldBlend = true)
    {
        BaseAction.PlayAnim(_HeroGameObject, aBaseAnimAction);
    }

    public string GetAnimationsName()
    {
        return _CurrentAnimName;
    }

    /// <summary>
    /// Empties the attacks and pending events, then runs ProcessNextEvent immediately. With nothing
    /// pending, that pushes and pops Idle, or Die when the hero is dead, so the hero changes state
    /// within this call. ProcessNextEvent does not clear _NextState, so the next Update processes
    /// one more event, again Idle when nothing new was pushed.
    /// </summary>
    public void Reset()
    {
        _Attacks.Clear();
        _EventStack.Clear();
        _NextState = true;
        ProcessNextEvent();
    }

    /// <summary>
    /// Drops pending events and any pending immediate switch, but leaves _CurrentState untouched.
    /// The playing clip therefore continues until it stops, after which Update falls back to Idle
    /// or Die.
    /// </summary>
    public void ClearState()
    {
        _EventStack.Clear();
        _NextState = false;
    }

    /// <summary>
    /// Adds a state. When the state reports CancelAll, _NextState makes the next Update process the
    /// next event without waiting for the playing clip to end. Non-cancelling states wait until the
    /// clip has stopped.
    /// </summary>
    public void PushEvent(ActionState aNewState)
    {
        _EventStack.Push(aNewState);

        if (aNewState.CancelAll())
        {
            _NextState = true;
        }
    }

    public CombatAttack GetCurrentAttack()
    {
        return _CurrentAttack;
    }

    public ActionState GetCurrentEvent()
    {
        return _CurrentState;
    }

    public void ShowDebugView(float aX, float aY)
    {
        if (!UIInterface.debugUI)
            return;
    }

    /// <summary>
    /// Callback for when the hero takes a hit from Seltalio.CombatManager
    /// </summary>
    /// <param name="hit">Hit.</param>
    private void HeroDamagedCallbackFromSeltalio(Seltalio.data.CombatManager.Hit hit){
        // Shake strength starts from the SmalShakePower combat value and grows with the size of
        // the hit relative to the hero's max life.
        float shake = Seltalio.data.CombatManager.GetCombatData().GetFloat("SmalShakePower");
        float duration = 1.5f;
        float damageKoef = hit.damage / Seltalio.data.Hero.maxLife;

        // Example: SmalShakePower 0.2 and a damage ratio of 0.25 give 0.2 × (0.8 + 0.5) = 0.26. A
        // ratio of 0 still leaves 80% of the small shake. The result is then capped at
        // BigShakePower.
        shake *= 0.8f + damageKoef * 2f;
        if (shake > Seltalio.data.CombatManager.GetCombatData().GetFloat("BigShakePower"))
            shake = Seltalio.data.CombatManager.GetCombatData().GetFloat("BigShakePower");
        
        // The shake target is the parent of the MouseOrbit camera if there is one, then an object
        // named CameraParent, and a newly created CameraParent as a last resort, so there is
        // always something to shake.
        GameObject cameraParent =null;

        if (SingletonMono<MouseOrbit>.GetInstance() != null && SingletonMono<MouseOrbit>.GetInstance().transform.parent != null) {
            cameraParent = SingletonMono<MouseOrbit>.GetInstance().transform.parent.gameObject;
        }
        
        if (cameraParent == null) {
            cameraParent = GameObject.Find("CameraParent");
            if (cameraParent == null) {
                cameraParent = new GameObject("CameraParent");
            }
        }

        // Parents the game camera under the shake target so the tween applied to the parent
        // carries the camera with it.
        DorteVan.GameCamera.gameObject.transform.parent = cameraParent.transform;
        
        Hashtable hash = new Hashtable();
        hash.Add("x", shake);
        hash.Add("y", shake);
        hash.Add("z", shake);
        // Duration grows with strength: a shake of 0.3 lasts 0.3 + 0.3 / 1.5 = 0.5 seconds.
        hash.Add("time", shake + shake / duration);

        iTween.ShakePosition(cameraParent, hash);
    }

    /// <summary>
    /// Applies the visual and state consequences of a hit on the hero. It is called from the hit
    /// branches of ProcessNextEvent, with damage read from the state and the hit type from
    /// GetHitType. Life is not reduced in this method; it only reads Hero.isAlive.
    /// </summary>
    private void DoDamage(float aDamage, Seltalio.data.CombatManager.Hit.Type hitType = Seltalio.data.CombatManager.Hit.Type.Small)
    {        
        EnemyController enemyController = CombatAction.GetInstance().EnemyControllerScript;
        // In the tutorial fight against the non-corrupted nemesis, the first hit during the
        // speed-up phase does something different. It resets difficulty to 0, updates the speeds,
        // raises onHeroGetHitInTutorialEndPhase and clears the phase flag. It then returns before
        // any hit effect, hit clock or death check. The cast assumes the current opponent is a
        // BlockerOpponent; any other type throws InvalidCastException.
        if (enemyController.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial) {

            //nemesis should speed up  at this phase.
            BlockerOpponent blocker = (BlockerOpponent)CombatAction.GetInstance()._CurOpponent;
            if (blocker.Tutorial_NemesisSpeedUpPhase) {
                GameHandler.GetInstance.Difficulty = 0;
                CombatAction.GetInstance().UpdateSpeeds();
                ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).UpdateFramesBetweenAttackAndSpeed();
                GameInterface.onHeroGetHitInTutorialEndPhase.SafeInvoke();
                blocker.Tutorial_NemesisSpeedUpPhase = false;
                return;
            }
        }

        // Hit effects spawn 1.2 units above the hero's origin. A flying fight uses the pooled
        // fireball hit, and a missing pool spawns nothing.
        Vector3 hitPosition = _HeroGameObject.transform.position + new Vector3(0, 1.2f, 0);
        if (CombatAction.GetInstance().IsFlying()) {
            GameObjectPool hit = GameObjectPool.GetPool("Nemesis_FireballHit");
            if (hit != null){
                hit.GetInstance(hitPosition);
            }
        }
        else {
            Singleton<EffectManager>.GetInstance.HeroHitEffect(hitPosition);
        }
        #region UglyDamageHandling


        // Starts the hit clock that Update advances and GetTimeSinceHit reports.
        _TimeSinceHit = 0;

        GameInterface.PlayerIsHit(hitType, CombatAction.GetInstance().LastSwipeDirThatHitThePlayer);

        // A dead hero switches to Die at once. Because DoDamage runs inside ProcessNextEvent, this
        // nested call replaces _CurrentState with the Die state before the outer hit branch
        // finishes its remaining steps.
        if (!Seltalio.data.Hero.isAlive)
        {
            PushEvent(new ActionState(STATE_DIE, true));
            ProcessNextEvent();
        }

        #region ErrorCheck
        // When the opponent's current animation node name contains Flying and its next pending
        // node is not Flying Down, the opponent's next parry kickback is removed.
        if (((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).GetCurrentEvent() != null && ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).GetCurrentEvent().GetAnimNode() != null && ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).GetCurrentEvent().GetAnimNode().name.Contains("Flying") && CombatAction.GetInstance()._CurOpponent.GetEventStack().Peek() != null && CombatAction.GetInstance()._CurOpponent.GetEventStack().Peek().GetAnimNode().name != "Flying Down")
        {
            CombatAction.GetInstance()._CurOpponent.RemoveNextParryKickback();
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Punches the camera parent in aDirection over aTime seconds. Unlike the hit shake, it only
    /// looks up CameraParent by name and never uses the MouseOrbit parent.
    /// </summary>
    public void CameraPunch(Vector3 aDirection, float aTime = 1.5f)
    {
        GameObject cameraParent = GameObject.Find("CameraParent");
        
        if (cameraParent == null) {
            cameraParent = new GameObject("CameraParent");
        }
        
        DorteVan.GameCamera.gameObject.transform.parent = cameraParent.transform;

        Hashtable hash = new Hashtable();
        hash.Add("x", aDirection.x);
        hash.Add("y", aDirection.y);
        hash.Add("z", aDirection.z);
        hash.Add("time", aTime);

        iTween.PunchPosition(cameraParent, hash);
    }

    public void CameraMoveTo(Vector3 aDirection, float aTime = 1.5f)
    {
        // iTween.Stop() with no arguments stops every running iTween in the scene, including a
        // shake or punch still in progress. MoveFrom then places the parent at its position plus
        // aDirection and tweens it back to where it was over aTime.
        iTween.Stop();
        GameObject cameraParent = GameObject.Find("CameraParent");

        if (cameraParent == null) {
            cameraParent = new GameObject("CameraParent");
        }

        DorteVan.GameCamera.gameObject.transform.parent = cameraParent.transform;
        iTween.MoveFrom(cameraParent, cameraParent.transform.position + aDirection, aTime);
    }

    /// <summary>
    /// Pops the next pending state and starts its presentation. It is called by Update when the
    /// clip has stopped or _NextState is set, by Reset, and from DoDamage on death. Each branch is
    /// chosen by comparing the state name. The attack branches also set _CurrentAttack, flag the
    /// state as attacking and record LastAttackState.
    /// </summary>
    private void ProcessNextEvent() {

        // Chooses which opponent's parry and hit sounds play. It stays false when there is no
        // EnemyController.
        bool isNemesis = false;
        EnemyController enemyController = CombatAction.GetInstance().EnemyControllerScript;
        if (enemyController != null) {
            isNemesis = enemyController.enemy.isNemesis;
        }

        // Leaving an AttackLeft state detaches the SwordTrail object so it stops following its old
        // parent.
        if (_CurrentState != null && _CurrentState.GetName() == STATE_ATTACK_LEFT) {
            if (GameObject.Find("SwordTrail") != null) {
                GameObject.Find("SwordTrail").transform.parent = null;
            }
        }
        
        // An empty event store falls back to Die when the hero is dead, and otherwise to a
        // non-cancelling Idle, so Pop below always returns a state.
        if (_EventStack.Peek() == null)
        {
            if (!Seltalio.data.Hero.isAlive) {
                PushEvent(new ActionState(STATE_DIE, true));
            }
            else {
                PushEvent(new ActionState(STATE_IDLE, false, new ActionStateParms()));
            }
        }

        _CurrentState = _EventStack.Pop();

        // These two sounds play for every processed state, idle included.
        Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ARMOUR_CLOTH, true);
        Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ANIMATION_START, false);

        if (_CurrentState.GetName() == STATE_IDLE) {
            PlayAnim(BaseAction.ActionType.AngelIdleSwordAnim);
        }
        else if (_CurrentState.GetName() == STATE_PARRY)
        {
            // Key 50 holds the direction stored by DoParryAgainstSide. The clip is the mirror of
            // that name, so AttackLeft and AttackLeftUp play parryRightAttack.
            if (GetCurrentEvent().GetParms().GetString(50, string.Empty) == STATE_ATTACK_LEFT
                || GetCurrentEvent().GetParms().GetString(50, string.Empty) == STATE_ATTACK_LEFT_UP)
            {
                float parryFrame = 32;
                parryFrame = CombatAction.GetInstance()._CurOpponent.GetCurrentAttackParryFrame();
                float totalTime = CombatAction.GetInstance()._CurOpponent.GetCurrentAttackTotalTime();
                float rightParryFrameInFrames = Seltalio.data.CombatManager.GetCombatData().GetFloat("angelParryFrame");
                float parryFrameInSeconds = parryFrame * FRAMETIME;
                float rightParryFrameInSec = rightParryFrameInFrames * FRAMETIME;
                // timeToParryFrame is the distance in seconds between the opponent's parry frame
                // and the value from GetCurrentAttackTotalTime. timeToPlay is where the hero's
                // clip must start so its own parry frame lines up. Example with angelParryFrame 7:
                // parry frame 32 and total time 1.2 give |1.333 − 1.2| = 0.133, then 0.292 − 0.133
                // = 0.158. The clip starts 0.158 s in and reaches 0.292 s after those 0.133 s.
                float timeToParryFrame = Mathf.Abs(parryFrameInSeconds - totalTime);
                float timeToPlay = rightParryFrameInSec - timeToParryFrame;
                // A negative start means the opponent reaches its parry frame sooner than the
                // hero's clip reaches its own. The opponent is handed the hero's parry time in
                // seconds through SetToAttackParryFrameMinusTime, and the hero's clip starts from
                // 0. With total time 1.0, 0.292 − 0.333 = −0.042 takes this path.
                if (timeToPlay < 0)
                {
                    CombatAction.GetInstance()._CurOpponent.SetToAttackParryFrameMinusTime(rightParryFrameInFrames * FRAMETIME);
                    lzAnim["parryRightAttack"].time = 0;
                    lzAnim.Play("parryRightAttack");
                    #region Sounds
                    Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry

                    if (isNemesis) {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING                        
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                    }
                    else {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                    }
                    #endregion
                }
                else {
                    #region Sounds
                    Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry
                    if (isNemesis) {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING                        
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                    }
                    else {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                    }
                    #endregion
                    if (timeToPlay < 0) {
                        timeToPlay = 0;
                    }
                    lzAnim["parryRightAttack"].time = timeToPlay;
                    lzAnim.Play("parryRightAttack");
                }
                // Records the clip name, not a state name.
                LastAttackState = "parryRightAttack";
            }
            else if (GetCurrentEvent().GetParms().GetString(50, string.Empty) == STATE_ATTACK_RIGHT
                     || GetCurrentEvent().GetParms().GetString(50, string.Empty) == STATE_ATTACK_RIGHT_UP)
            {
                float parryFrame = 35;
                parryFrame = CombatAction.GetInstance()._CurOpponent.GetCurrentAttackParryFrame();
                float totalTime = CombatAction.GetInstance()._CurOpponent.GetCurrentAttackTotalTime();
                float rightParryFrameInFrames = Seltalio.data.CombatManager.GetCombatData().GetFloat("angelParryFrame");
                float parryFrameInSeconds = parryFrame * FRAMETIME;
                float rightParryFrameInSec = rightParryFrameInFrames * FRAMETIME;
                float timeToParryFrame = Mathf.Abs(parryFrameInSeconds - totalTime);
                float timeToPlay = rightParryFrameInSec - timeToParryFrame;
                if (timeToPlay < 0)
                {
                    CombatAction.GetInstance()._CurOpponent.SetToAttackParryFrameMinusTime(rightParryFrameInFrames * FRAMETIME);
                    lzAnim["parryLeftAttack"].time = 0;
                    lzAnim.Play("parryLeftAttack");
                    #region Sounds
                    Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry    
                    if (isNemesis) {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                    }
                    else {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                    }
                    #endregion
                }
                else {
                    if (timeToPlay < 0) {
                        timeToPlay = 0;
                    }
                    #region Sounds
                    Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry    
                    if (isNemesis) {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                    }
                    else {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                    }
                    #endregion
                    lzAnim["parryLeftAttack"].time = timeToPlay;
                    lzAnim.Play("parryLeftAttack");
                }
                LastAttackState = "parryLeftAttack";
            }
            else if (GetCurrentEvent().GetParms().GetString(50, string.Empty) == STATE_ATTACK_UP)
            {
                // AttackUp plays parryMiddleAttack with the same timing rule. AttackDown and any
                // other value, including the empty string left by DoParryAgainstSide's default
                // case, start no parry clip and leave LastAttackState unchanged.
                float parryFrame = 46;
                parryFrame = CombatAction.GetInstance()._CurOpponent.GetCurrentAttackParryFrame();
                float totalTime = CombatAction.GetInstance()._CurOpponent.GetCurrentAttackTotalTime();
                float rightParryFrameInFrames = Seltalio.data.CombatManager.GetCombatData().GetFloat("angelParryFrame");
                float parryFrameInSeconds = parryFrame * FRAMETIME;
                float rightParryFrameInSec = rightParryFrameInFrames * FRAMETIME;
                float timeToParryFrame = System.Math.Abs(parryFrameInSeconds - totalTime);
                float timeToPlay = rightParryFrameInSec - timeToParryFrame;
                if (timeToPlay < 0)
                {
                    CombatAction.GetInstance()._CurOpponent.SetToAttackParryFrameMinusTime(rightParryFrameInFrames * FRAMETIME);
                    lzAnim["parryMiddleAttack"].time = 0;
                    lzAnim.Play("parryMiddleAttack");
                    #region Sounds
                    Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry  
                    if (isNemesis) {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                    }
                    else {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                    }
                    #endregion
                }
                else {
                    #region Sounds
                    Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry  
                    if (isNemesis) {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                    }
                    else {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                    }
                    #endregion
                    lzAnim["parryMiddleAttack"].time = timeToPlay;
                    lzAnim.Play("parryMiddleAttack");
                }
                LastAttackState = "parryMiddleAttack";
            }
            else if (GetCurrentEvent().GetParms().GetString(50, string.Empty) == STATE_ATTACK_DOWN)
            {
            }
        }
        else if (_CurrentState.GetName() == STATE_ATTACK_DOWN)
        {
            
            // The down swing nudges the camera downward. It plays the wrath swing sound while the
            // EffectManager is in rage and the normal swing sound otherwise, plus the swing voice
            // in both cases.
            _CombatCameraAction.TriggerCameraMove(new Vector3(0f, -1f, 0f));
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);


            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_DOWN);
            }
            
            // If attackDown is still enabled from an earlier swing, its time is rewound to 0 so a
            // repeated down swing restarts from its first frame.
            if (lzAnim["attackDown"].enabled){
                lzAnim["attackDown"].time = 0;
            }

            // The down swing always uses the first registered attack.
            _CurrentAttack = _Attacks[0];
            PlayAnim(_CurrentAttack.GetActionType());
            // Replaces whatever parameters the state carried with a single true flag under
            // EVENT_IS_ATTACKING.
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));

            #region DustEffect
            {
                // A pooled dust effect spawns at the hero's position, facing opposite the hero's
                // forward. It is skipped when the Swipe Dust pool does not exist.
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null){
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion
            LastAttackState = STATE_ATTACK_DOWN;
        }
        else if (_CurrentState.GetName() == STATE_ATTACK_UP)
        {
            // The up swing mirrors the down branch, with an upward camera nudge, 0.1 passed as the
            // camera's second argument, and the attack at index 3.
            _CombatCameraAction.TriggerCameraMove(new Vector3(0f, 1f, 0f), 0.1f);

            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_UP);
            }
            
            if (lzAnim["attackUp"].enabled){
                lzAnim["attackUp"].time = 0;
            }

            _CurrentAttack = _Attacks[3];
            PlayAnim(_CurrentAttack.GetActionType());
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));

            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null){
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion

            LastAttackState = STATE_ATTACK_UP;
        }  
        else if (_CurrentState.GetName() == STATE_ATTACK_LEFT)
        {
            // AttackLeft nudges the camera toward +x and plays the AngelAttackRight node and the
            // attackRight clip, the mirror of its name. DoAttack maps a right swipe to this state.
            _CombatCameraAction.TriggerCameraMove(new Vector3(1f, 0f, 0f),0.1f);

            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_LEFT);
            }
            
            #region Gameplay element: if swipe happened last second go to combo
            // NextSwipeCombo requests a follow-up swing. This check runs before the new swing
            // starts below, so IsPlaying and time refer to an attackRight clip still running from
            // the preceding event. If that clip is at or before 0.9166667 s (22 frames at 24 fps)
            // and no parry window is open, a cancelling combo state is pushed on CombatAction's
            // _Hero. The flag is cleared either way.
            if (Singleton<OftenUsedObjectsCache>.GetInstance.NextSwipeCombo){
                if ( !CombatAction.GetInstance().GetParryWindowOpened()){
                    float swipeComboWindowTime = 0.9166667f;
                    if (_lzAnim.IsPlaying("attackRight")){
                        float attackTime = _lzAnim["attackRight"].time;
                        if (attackTime <= swipeComboWindowTime){
                            CombatAction.GetInstance()._Hero.PushEvent(new ActionState(STATE_ATTACK_RIGHT_COMBO, true));
                        }
                    }
                }
                Singleton<OftenUsedObjectsCache>.GetInstance.NextSwipeCombo = false;
            }
            #endregion
            
            // _CurrentAttack is null if no AngelAttackRight attack was registered.
            // GetAllowedToDoNewAttack then skips the OffsetCutFrame bonus.
            _CurrentAttack = GetAttackFromActionType(BaseAction.ActionType.AngelAttackRight);
            NodeSys.AnimNode combatSequence = CombatSequenceLoaderAngel.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRight);
            BaseAction.PlayAnim(_HeroGameObject, combatSequence);
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));
            // The speed is set after the node starts, from the PlayerAttackSpeed combat value. A
            // value of 1.5 plays the swing 50% faster.
            lzAnim["attackRight"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");

            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null){
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion

            LastAttackState = STATE_ATTACK_LEFT;
        }  
        else if (_CurrentState.GetName() == STATE_ATTACK_RIGHT)
        {
            // Mirror of the AttackLeft branch: the camera moves toward −x, the combo check looks
            // at attackLeft and pushes AttackLeftCombo, and the AngelAttackLeft node plays. Here
            // the clip speed is set before the node starts.
            _CombatCameraAction.TriggerCameraMove(new Vector3(-1f, 0f, 0f), 0.1f);

            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_RIGHT);
            }
            #region Gameplay element: if swipe happened last second go to combo
            if (Singleton<OftenUsedObjectsCache>.GetInstance.NextSwipeCombo){
                if ( !CombatAction.GetInstance().GetParryWindowOpened()){
                    float swipeComboWindowTime = 0.9166667f;
                    if (_lzAnim.IsPlaying("attackLeft")){
                        float attackTime = _lzAnim["attackLeft"].time;
                        if (attackTime <= swipeComboWindowTime){
                            CombatAction.GetInstance()._Hero.PushEvent(new ActionState(STATE_ATTACK_LEFT_COMBO, true));
                        }
                    }
                }
                Singleton<OftenUsedObjectsCache>.GetInstance.NextSwipeCombo = false;
            }
            #endregion
            lzAnim["attackLeft"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            _CurrentAttack = GetAttackFromActionType(BaseAction.ActionType.AngelAttackLeft);
            NodeSys.AnimNode combatSequence = CombatSequenceLoaderAngel.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeft);
            BaseAction.PlayAnim(_HeroGameObject, combatSequence);
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));
            
            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null){
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }

            #endregion
            LastAttackState = STATE_ATTACK_RIGHT;
        }  
        else if (_CurrentState.GetName() == STATE_ATTACK_RIGHT_DOWN) //Diagonal Attacks, same pattern as above.
        {
            #region CameraPunch
            // Diagonal swings nudge the camera by half a unit on both axes. AttackRightDown plays
            // the attackLeftDown clip and the AngelAttackLeftDown node.
            _CombatCameraAction.TriggerCameraMove(new Vector3(-0.5f, -0.5f, 0f),0.1f);
            #endregion
            #region Sounds
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            #endregion
            
            // When the clip is not mapped, the branch returns after the sounds. No attack,
            // parameters or LastAttackState are set, and the parameter fallback at the end of this
            // method is skipped as well.
            if (lzAnim["attackLeftDown"] == null) {
                return; //happens when there is no animation mapped with the node, example: the combo moves.
            }

           #region Effects
            if (Singleton<EffectManager>.GetInstance._AngelRage) {
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_RIGHT_DOWN);
            }
            #endregion

            // The clip is rewound when it, the straight attackLeft swing or attackComboLeft is
            // active, so chaining into this diagonal restarts it from its first frame.
            if (lzAnim["attackLeftDown"].enabled || lzAnim["attackLeft"].enabled || lzAnim.IsPlaying("attackComboLeft")) {
                lzAnim["attackLeftDown"].time = 0;
            }
            lzAnim["attackLeftDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            lzAnim["attackLeftDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            _CurrentAttack = GetAttackFromActionType(BaseAction.ActionType.AngelAttackLeftDown);
            NodeSys.AnimNode combatSequence = CombatSequenceLoaderAngel.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftDown);
            BaseAction.PlayAnim(_HeroGameObject, combatSequence);
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));

            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null){
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion

            LastAttackState = STATE_ATTACK_RIGHT_DOWN;
        }
        else if (_CurrentState.GetName() == STATE_ATTACK_LEFT_DOWN)
        {
            #region CameraPunch
            // AttackLeftDown plays attackRightDown and the AngelAttackRightDown node, and checks
            // attackRight and attackComboRight for the rewind.
            _CombatCameraAction.TriggerCameraMove(new Vector3(0.5f, -0.5f, 0f),0.1f);
            #endregion
            #region Sounds
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            #endregion
            
            if (lzAnim["attackRightDown"] == null) {
                return; //happens when there is no animation mapped with the node, example: the combo moves.
            }

           #region Effects
            if (Singleton<EffectManager>.GetInstance._AngelRage) {
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_LEFT_DOWN);
            }
            #endregion

            if (lzAnim["attackRightDown"].enabled || lzAnim["attackRight"].enabled || lzAnim.IsPlaying("attackComboRight")) {
                lzAnim["attackRightDown"].time = 0;
            }
            lzAnim["attackRightDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            lzAnim["attackRightDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            _CurrentAttack = GetAttackFromActionType(BaseAction.ActionType.AngelAttackRightDown);
            NodeSys.AnimNode combatSequence = CombatSequenceLoaderAngel.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightDown);
            BaseAction.PlayAnim(_HeroGameObject, combatSequence);
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));

            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null) {
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion

            LastAttackState = STATE_ATTACK_LEFT_DOWN;
        }
        else if (_CurrentState.GetName() == STATE_ATTACK_LEFT_UP)
        {
            #region CameraPunch
            // AttackLeftUp plays attackRightUp and the AngelAttackRightUp node, with the same
            // guard and rewind pattern as the other diagonals.
            _CombatCameraAction.TriggerCameraMove(new Vector3(0.5f, 0.5f, 0f),0.1f);
            #endregion
            #region Sounds
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            #endregion
            
            if (lzAnim["attackRightUp"] == null){
                return; //happens when there is no animation mapped with the node, example: the combo moves.
            }
            #region Effects
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_LEFT_UP);
            }

            #endregion
            if (lzAnim["attackRightUp"].enabled || lzAnim["attackRight"].enabled || lzAnim.IsPlaying("attackComboRight")) {
                lzAnim["attackRightUp"].time = 0;
            }
            lzAnim["attackRightUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            lzAnim["attackRightUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            _CurrentAttack = GetAttackFromActionType(BaseAction.ActionType.AngelAttackRightUp);
            NodeSys.AnimNode combatSequence = CombatSequenceLoaderAngel.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightUp);
            BaseAction.PlayAnim(_HeroGameObject, combatSequence);
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));
            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null) {
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion
            LastAttackState = STATE_ATTACK_LEFT_UP;
        }
        else if (_CurrentState.GetName() == STATE_ATTACK_RIGHT_UP)
        {
            #region CameraPunch
            // AttackRightUp plays attackLeftUp and the AngelAttackLeftUp node, rewinding when the
            // left-side swings are active.
            _CombatCameraAction.TriggerCameraMove(new Vector3(-0.5f, 0.5f, 0f),0.1f);
            #endregion
            #region Sounds
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_ATTACK_SWING, false);
            }
            else{
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_SWING_VOICE, false);

            #endregion

            if (lzAnim["attackLeftUp"] == null){
                return; //happens when there is no animation mapped with the node, example: the combo moves.
            }
            
            #region Effects
            if (Singleton<EffectManager>.GetInstance._AngelRage){
                Singleton<EffectManager>.GetInstance.RageTrail(STATE_ATTACK_RIGHT_UP);
            }
            #endregion
            
            if (lzAnim["attackLeftUp"].enabled || lzAnim["attackLeft"].enabled || lzAnim.IsPlaying("attackComboLeft")) {
                lzAnim["attackLeftUp"].time = 0;
            }
            lzAnim["attackLeftUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            lzAnim["attackLeftUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
            _CurrentAttack = GetAttackFromActionType(BaseAction.ActionType.AngelAttackLeftUp);
            NodeSys.AnimNode combatSequence = CombatSequenceLoaderAngel.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftUp);
            BaseAction.PlayAnim(_HeroGameObject, combatSequence);
            _CurrentState.SetParms(new ActionStateParms(HeroController.EVENT_IS_ATTACKING, true));

            #region DustEffect
            {
                GameObjectPool dust = GameObjectPool.GetPool("Swipe Dust");
                if (dust != null){
                    GameObject dustClone = dust.GetInstance(_HeroGameObject.transform.position).gameObject;
                    dustClone.transform.forward = -_HeroGameObject.transform.forward;
                }
            }
            #endregion

            LastAttackState = STATE_ATTACK_RIGHT_UP;
        }
        else if (_CurrentState.GetName() == STATE_WIN)
        {
            // The win animation is skipped while a rift is active.
            if (GameInterface.ActiveRift == null) {
                PlayAnim(BaseAction.ActionType.Win);
            }
        }
        else if (_CurrentState.GetName() == STATE_HIT_LEFT) //Playing The correct Hit-Animation
        {
            // Each hit branch plays the opponent's hit sounds and the hero's damage sounds, then
            // chooses a small or big reaction clip from GetHitType.
            if (isNemesis) {
                Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_HIT, false); //Play SOUND IF XARIEL IS WORKHORSING
                Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_HIT_VOICE, false);
            }
            else {
                Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_HIT, false); //Play SOUND IF BLOCKER IS WORKHORSING
                Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_HIT_VOICE, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_TAKE_DAMAGE, false);
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_TAKE_DAMAGE_VOICE, false);

            Seltalio.data.CombatManager.Hit.Type hitType = GetHitType();
            if (hitType == Seltalio.data.CombatManager.Hit.Type.Small)
            {
                PlayAnim(BaseAction.ActionType.AngelDamageLeftSmal);
            }
            else if (hitType == Seltalio.data.CombatManager.Hit.Type.Big)
            {
                // A big hit also interrupts the opponent: its pending states are cleared, a
                // cancelling roar is pushed and the hit-left camera settings apply. All of this is
                // skipped when the opponent's states already include death.
                PlayAnim(BaseAction.ActionType.DamageAnim1);
                if (!CheckIfEnemyContainsDeathState()){
                    CombatAction.GetInstance()._CurOpponent.ClearStackList();
                    CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_ROAR, true));
                    SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>().SetHitLeftCameraSettings();
                }
                
            }

            #region ErrorChecking
            // Damage comes from the state's parameters under CombatOpponent.EVENT_DAMAGE_VALUE,
            // defaulting to 0, and the combo counter resets. Without parameters, neither happens
            // in this branch.
            if (_CurrentState.GetParms() != null)
            {
                DoDamage(_CurrentState.GetParms().GetFloat(CombatOpponent.EVENT_DAMAGE_VALUE, 0f), hitType);
                ComboManager.GetInstance().ResetCounter();
            }
            #endregion
        }
        else if (_CurrentState.GetName() == STATE_HIT_UP)//Playing the correct hit animation
        {
            if (isNemesis) {
                Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_HIT, false); //Play SOUND IF XARIEL IS WORKHORSING
                Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_HIT_VOICE, false);
            }
            else {
                Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_HIT, false); //Play SOUND IF BLOCKER IS WORKHORSING
                Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_HIT_VOICE, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_TAKE_DAMAGE, false);
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_TAKE_DAMAGE_VOICE, false);
            // HitUp chooses its clip only when the state has parameters, so a HitUp without
            // parameters plays its sounds but no reaction clip. It uses the right-side clips and
            // camera settings.
            if (_CurrentState.GetParms() != null)
            {
                Seltalio.data.CombatManager.Hit.Type hitType = GetHitType();
                if (hitType == Seltalio.data.CombatManager.Hit.Type.Small)
                {
                    PlayAnim(BaseAction.ActionType.AngelDamageRightSmal);
                }
                else if (hitType == Seltalio.data.CombatManager.Hit.Type.Big)
                {
                    PlayAnim(BaseAction.ActionType.DamageAnim2);
                    if (!CheckIfEnemyContainsDeathState()){
                        CombatAction.GetInstance()._CurOpponent.ClearStackList();
                        CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_ROAR, true));
                        SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>().SetHitRightCameraSettings();
                    }
                    
                }
                DoDamage(_CurrentState.GetParms().GetFloat(CombatOpponent.EVENT_DAMAGE_VALUE, 0f), hitType);
                ComboManager.GetInstance().ResetCounter();
            }
        }
        else if (_CurrentState.GetName() == STATE_HIT_RIGHT)
        {
            if (isNemesis) {
                Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_HIT, false); //Play SOUND IF XARIEL IS WORKHORSING
                Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_HIT_VOICE, false);
            }
            else {
                Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_HIT, false); //Play SOUND IF BLOCKER IS WORKHORSING
                Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_HIT_VOICE, false);
            }
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_TAKE_DAMAGE, false);
            Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_TAKE_DAMAGE_VOICE, false);
            Seltalio.data.CombatManager.Hit.Type hitType = GetHitType();
            if (hitType == Seltalio.data.CombatManager.Hit.Type.Small)
            {
                PlayAnim(BaseAction.ActionType.AngelDamageRightSmal);
            }
            else if (hitType == Seltalio.data.CombatManager.Hit.Type.Big)
            {
                PlayAnim(BaseAction.ActionType.DamageAnim2);
                if (!CheckIfEnemyContainsDeathState()){
                    CombatAction.GetInstance()._CurOpponent.ClearStackList();
                    CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_ROAR, true));
                    SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>().SetHitRightCameraSettings();
                }
              
            }

            // Unlike HitLeft, HitRight resets the combo counter even when the state has no
            // parameters.
            if (_CurrentState.GetParms() != null){
                DoDamage(_CurrentState.GetParms().GetFloat(CombatOpponent.EVENT_DAMAGE_VALUE, 0f), hitType);
            }
            ComboManager.GetInstance().ResetCounter();
        }
        else if (_CurrentState.GetName() == STATE_DIE)
        {
            // Death also leaves rage mode. Once this state is current, Update returns early every
            // frame.
            PlayAnim(BaseAction.ActionType.Death);
            AngelRageMode(false);
        }

        // Gives the current state an empty parameter object so later GetParms calls see one. The
        // early returns of the diagonal branches skip this step.
        if (_CurrentState.GetParms() == null)
            _CurrentState.SetParms(new ActionStateParms());
    }

    /// <summary>
    /// Assumes the current opponent is a BlockerOpponent; the cast throws InvalidCastException
    /// otherwise.
    /// </summary>
    public bool CheckIfEnemyContainsDeathState() {
        BlockerOpponent blockerOpponent = (BlockerOpponent)CombatAction.GetInstance()._CurOpponent;
        return blockerOpponent.CheckIfEnemyContainsDeathState();
    }
    /// <summary>
    /// Returns Big only when the opponent's current event has an animation node flagged
    /// IsBigKickback. A null anywhere along that chain gives Small.
    /// </summary>
    public Seltalio.data.CombatManager.Hit.Type GetHitType()
    {
        Seltalio.data.CombatManager.Hit.Type  type = Seltalio.data.CombatManager.Hit.Type.Small;
        if (CombatAction.GetInstance()._CurOpponent.GetCurrentEvent() != null
            &&  CombatAction.GetInstance()._CurOpponent.GetCurrentEvent().GetAnimNode() != null
            &&  CombatAction.GetInstance()._CurOpponent.GetCurrentEvent().GetAnimNode().IsBigKickback)
        {
            type = Seltalio.data.CombatManager.Hit.Type.Big;
        }
        return type;
    }




    /// <summary>
    /// Moves whichever parry clips are playing to their own parry frame: 7 frames is 7/24 ≈ 0.292 s
    /// and 6 frames is 0.25 s. It writes through the model's Animation component directly instead
    /// of through lzAnim.
    /// </summary>
    public void PlaceHeroOnParryFrame()
    {
        //parryRightAttack 7/24
        //parryLeftAttack 6/24
        //parryMiddleAttack 7/24
        if (lzAnim.IsPlaying("parryRightAttack"))
        {
            float frame = 7;
            _HeroGameObject.GetComponent<Animation>()["parryRightAttack"].time = frame * FRAMETIME;
        }
        if (lzAnim.IsPlaying("parryLeftAttack"))
        {
            float frame = 6;
            _HeroGameObject.GetComponent<Animation>()["parryLeftAttack"].time = frame * FRAMETIME;
        }
        if (lzAnim.IsPlaying("parryMiddleAttack"))
        {
            float frame = 7;
            _HeroGameObject.GetComponent<Animation>()["parryMiddleAttack"].time = frame * FRAMETIME;
        }
    }
    /// <summary>
    /// Returns -1 until the first hit.
    /// </summary>
    public float GetTimeSinceLastHit()
    {
        return _TimeSinceHit;
    }




    /// <summary>
    /// Reacts to the end of a hero attack. A finishing attackDownCombo spawns the demon death
    /// effect 2 units in front of the opponent and 2.1 units up.
    /// </summary>
    public void OnAttackDone(bool aNoInSight = false)
    {
        if (lzAnim.IsPlaying("attackDownCombo")) {
            Singleton<EffectManager>.GetInstance.DemonDeathEffect(CombatAction.GetInstance()._CurOpponent.GetGameObject().transform.position + CombatAction.GetInstance()._CurOpponent.GetGameObject().transform.forward * 2f + new Vector3(0, 2.1f, 0), Quaternion.identity);
        }

        // && binds tighter than ||. The finishing blow therefore runs when the finishing window is
        // open and no stun-end countdown is pending, or whenever CombatAction reports a death
        // during wrath. Otherwise, while wrath is active and the opponent's barrier is down, only
        // a pre-hit effect plays 1.8 units above the enemy.
        if (ListenForWrathFinishingHit != -1 && _TimerToPushEndWrathStateToDemon == -1 || CombatAction.GetInstance().DiedDuringWrath) {

            #region WrathEffects
            // Requires the opponent to have a child named WrathHitEffectNode; transform.Find
            // returns null when it is missing.
            Singleton<EffectManager>.GetInstance.WrathHitEffect(CombatAction.GetInstance()._CurOpponent.GetGameObject().transform.Find("WrathHitEffectNode").transform.position
                , CombatAction.GetInstance()._CurOpponent.GetGameObject().transform.Find("WrathHitEffectNode").transform.rotation);
            #endregion
            // The countdown ends at 0.05 s. Until Update pushes STATE_STUN_END on the opponent and
            // restores the speed, the hero's last clip runs at half speed.
            _TimerToPushEndWrathStateToDemon = 1.5f;
            _TimerToPushEndWrathStateToDemon = 0.05f;
            lzAnim[lzAnim.LastPlayedAnimation].speed = 0.5f;
            // Closing the window keeps Update's own countdown from also ending the stun.
            ListenForWrathFinishingHit = -1;
            
            DoFinalWrathBlow();
            CombatAction.GetInstance().DiedDuringWrath = false;
        } else if (CombatAction.GetInstance().GetIsWrathActive() && !((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierAcitve) {
                Vector3 hitEffectPosition = CombatAction.GetInstance().Enemy.transform.position;
                hitEffectPosition += new Vector3(0, 1.8f, 0);
                Singleton<EffectManager>.GetInstance.PreHitEffect(hitEffectPosition);
        }
    }


    /// <summary>
    /// Shows the slice effect, starts combat slow motion and sets CombatAction's
    /// DisableAttackingForTime to 0.5.
    /// </summary>
    public void DoFinalWrathBlow() {
        CombatAction.GetInstance().OnShowSliceEffect(null, true);
            TimeHandler.GetInstance().CombatSlowmotion();
        CombatAction.GetInstance().DisableAttackingForTime = 0.5f; //Set this so that if this animation reaches the end you cant attack before demon is first in queue

    }
    /// <summary>
    /// Does nothing while DebugTurnOffWrath is set. Otherwise it schedules the stun-end push for
    /// 0.01 s later. If the finishing window was open, it tells the opponent to play its wrath
    /// effect afterwards. The window is closed in both cases.
    /// </summary>
    public void DoFinalBlow()
    {
        if (CombatAction.GetInstance().DebugTurnOffWrath) {
            return;
        }
        _TimerToPushEndWrathStateToDemon = 0.01f;
        if (ListenForWrathFinishingHit != -1) {
            CombatAction.GetInstance()._CurOpponent.PlayWrathEffectAfterWrath = true;

        }
        else {
try{

        } catch {
        }
        }
        ListenForWrathFinishingHit = -1;
    }

    /// <summary>
    /// Acts only when the requested state differs from the EffectManager's _AngelRage flag, so
    /// repeated calls with the same state do nothing.
    /// </summary>
    public void AngelRageMode(bool aState, bool shouldDoBigHitFinish = false)
    {

        if (aState && !Singleton<EffectManager>.GetInstance._AngelRage)
        {
            Singleton<EffectManager>.GetInstance.SetWrathEnding("Wrath Ending");
            // Wrath camera motion applies only when the combat value is exactly 1.
            if (Seltalio.data.CombatManager.GetCombatData().GetFloat("UseCameraMotionOnWrath")==1f) {
                SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>().SetWrathCameraSettings();
            }
            Singleton<EffectManager>.GetInstance.AngelRage(true);
            // Entering rage stuns the opponent with a cancelling state and plays the wrath clip,
            // which blocks swipes for its first 1.2 s.
            CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN, true));
            lzAnim.Play("wrath");
            _HeroGameObject.GetComponent<DorteVan.HeroGearIngameController>().AnimateWings();
        }
        else if (!aState && Singleton<EffectManager>.GetInstance._AngelRage) {
            
            Singleton<EffectManager>.GetInstance.AngelRage(false);
            // Leaving rage opens a 2-second finishing window, unless the enemy is dead or a window
            // is already open. Update then counts it down, and OnAttackDone reacts to it.
            if (!CombatAction.GetInstance().EnemyControllerScript.IsDead && ListenForWrathFinishingHit == -1) {
                ListenForWrathFinishingHit = 2;
            }
            _HeroGameObject.GetComponent<DorteVan.HeroGearIngameController>().WrathEffect(false);
        }


    }
    private void UpdateCurrentState(){

        if (_CurrentState == null){
            return;
        }
    }

    /// <summary>
    /// Refuses a new attack while any attack clip is still in its first N frames. N is
    /// CombatAction's AmountOfFramesToBlockNewAttack plus the OffsetCutFrame of the current
    /// attack's node. Example: 6 + 4 = 10 frames gives 10/24 ≈ 0.417 s, so attackLeft at 0.3 s
    /// returns false and at 0.5 s no longer blocks.
    /// </summary>
    public bool GetAllowedToDoNewAttack()
    {

        float _FRAMETIME = 1f / 24f;
        float frameSinceNewCameAllowed = CombatAction.GetInstance().AmountOfFramesToBlockNewAttack;
        if (GetCurrentAttack() != null) {
            frameSinceNewCameAllowed += GetCombatSequenceLoader().GetNodeForBaseAction(GetCurrentAttack().GetActionType()).OffsetCutFrame;
        }
        if (lzAnim.IsPlaying("attackDown")
            && lzAnim["attackDown"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackRight")
            && lzAnim["attackRight"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackRightCombo")
            && lzAnim["attackRightCombo"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackLeft")
            && lzAnim["attackLeft"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackLeftCombo")
            && lzAnim["attackLeftCombo"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackUp")
            && lzAnim["attackUp"].time <( _FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackLeftDown")
            && lzAnim["attackLeftDown"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackLeftUp")
            && lzAnim["attackLeftUp"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackRightUp")
            && lzAnim["attackRightUp"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        if (lzAnim.IsPlaying("attackRightDown")
            && lzAnim["attackRightDown"].time < (_FRAMETIME * frameSinceNewCameAllowed))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True while the hero is in a clip that a swipe must not interrupt. run and unsheathWeapon
    /// block for their whole length. wrath blocks for 1.2 s, and attackDownCombo for 80% of its
    /// length. The three basic parries block for FramesToBlockWhenParry frames, and the two upper
    /// parries for 70% of their length.
    /// </summary>
    public bool IsAnimationBlockingSwipe()
    {
        float _FRAMETIME = 1f / 24f;

        if (lzAnim.IsPlaying("run")) //run is the name of the stunned animation of the hero
        {
            return true;
        }

        #region Big ugly example to only cast if we are within the swipe animation


        if (lzAnim.IsPlaying("wrath") && lzAnim["wrath"].time < 1.2f) {
            return true;
        }
        if (lzAnim.IsPlaying("unsheathWeapon")) { 
            return true;
        }
        if (lzAnim.IsPlaying("attackDownCombo") && lzAnim["attackDownCombo"].time < lzAnim["attackDownCombo"].length * 0.8f) {
            return true;
        }

        // Example: FramesToBlockWhenParry 6 blocks the basic parry clips until 6/24 = 0.25 s.
        if (lzAnim.IsPlaying("parryRightAttack") && lzAnim["parryRightAttack"].time < _FRAMETIME * Seltalio.data.CombatManager.GetCombatData().GetFloat("FramesToBlockWhenParry")) {
            return true;
        }
        if (lzAnim.IsPlaying("parryMiddleAttack") && lzAnim["parryMiddleAttack"].time < _FRAMETIME * Seltalio.data.CombatManager.GetCombatData().GetFloat("FramesToBlockWhenParry")) {
            return true;
        }
        if (lzAnim.IsPlaying("parryLeftAttack") && lzAnim["parryLeftAttack"].time < _FRAMETIME * Seltalio.data.CombatManager.GetCombatData().GetFloat("FramesToBlockWhenParry")) {
            return true;
        }
        if (lzAnim.IsPlaying("parryUpperLeftAttack") && lzAnim["parryUpperLeftAttack"].time < lzAnim["parryUpperLeftAttack"].length*0.7f) {
            return true;
        }
        if (lzAnim.IsPlaying("parryUpperRightAttack") && lzAnim["parryUpperRightAttack"].time < lzAnim["parryUpperRightAttack"].length * 0.7f) {
            return true;
        }
        #endregion
        return false;
    }

    /// <summary>
    /// True while a push-back or hit-reaction clip is still early. The limits are 0.9 s for
    /// PushedBack, 0.85 s for the big side hits, 0.3 s for the small side hits and 1.85 s for
    /// takeHitMiddle.
    /// </summary>
    public bool IsHeroStunned()
    {
        bool heroIsStunnedBecauseAttacking = false;

        if (lzAnim.IsPlaying("PushedBack") && lzAnim["PushedBack"].time < 0.9f) {
            heroIsStunnedBecauseAttacking = true;
        }
        if (lzAnim.IsPlaying("takeHitRight") && lzAnim["takeHitRight"].time < 0.85f) {
            heroIsStunnedBecauseAttacking = true;
        }
        if (lzAnim.IsPlaying("takeHitLeft") && lzAnim["takeHitLeft"].time < 0.85f) {
            heroIsStunnedBecauseAttacking = true;
        }
        if (lzAnim.IsPlaying("takeHitLeftSmall") && lzAnim["takeHitLeftSmall"].time < 0.3f) {
            heroIsStunnedBecauseAttacking = true;
        }
        if (lzAnim.IsPlaying("takeHitRightSmall") && lzAnim["takeHitRightSmall"].time < 0.3f) {
            heroIsStunnedBecauseAttacking = true;
        }
        if (lzAnim.IsPlaying("takeHitMiddle") && lzAnim["takeHitMiddle"].time < 1.85f) {
            heroIsStunnedBecauseAttacking = true;
        }

        return heroIsStunnedBecauseAttacking;
    }

    /// <summary>
    /// Turns a swipe into a cancelling attack state named for the opposite side. A left swipe
    /// pushes AttackRight and a right swipe pushes AttackLeft, while up and down keep their
    /// direction. Nothing is pushed while IsHeroStunned is true, except in the default case, which
    /// pushes AttackLeft regardless.
    /// </summary>
    public void DoAttack(float damage, GlobalSwipeDirHelper.SwipeDir aSwipeDir)
    {
        bool heroIsStunnedBecauseAttacking = IsHeroStunned();

        switch (aSwipeDir)
        {
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_UP:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_UP, true));
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_DOWN, true));
                break;

            case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_RIGHT, true));
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_RIGHT_DOWN, true));
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_RIGHT_UP, true));
                break;

            case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_LEFT, true));
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_LEFT_DOWN, true));
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_LEFT_UP, true));
                break;
            default:
                PushEvent(new ActionState(STATE_ATTACK_LEFT, true));
                break;
        }
    }

    /// <summary>
    /// Pushes a swing like DoAttack but with some diagonals folded into other swings. It then
    /// pushes a cancelling Idle and a non-cancelling Parry that carries the parry direction under
    /// key 50 for ProcessNextEvent. The swing is skipped while stunned, but Idle and Parry are
    /// always pushed.
    /// </summary>
    public void DoParryAgainstSide(GlobalSwipeDirHelper.SwipeDir aSwipeDir)
    {
        bool heroIsStunnedBecauseAttacking = IsHeroStunned();

        string parryAnimationType = string.Empty;

        switch (aSwipeDir)
        {
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_UP:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_UP, true));

                parryAnimationType = STATE_ATTACK_UP;
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_DOWN, true));
                parryAnimationType = STATE_ATTACK_DOWN;
                break;

            case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_RIGHT, true));
                parryAnimationType = STATE_ATTACK_RIGHT;
                break;
            // A left-down swipe swings AttackRight but parries as AttackUp. Right-down and
            // right-up swipes both swing and parry as AttackUp.
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_RIGHT, true));
                parryAnimationType = STATE_ATTACK_UP;
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_RIGHT, true));
                parryAnimationType = STATE_ATTACK_RIGHT;
                break;

            case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_LEFT, true));
                parryAnimationType = STATE_ATTACK_LEFT;
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_UP, true));
                parryAnimationType = STATE_ATTACK_UP;
                break;
            case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP:
                if (!heroIsStunnedBecauseAttacking)
                    PushEvent(new ActionState(STATE_ATTACK_UP, true));
                parryAnimationType = STATE_ATTACK_UP;
                break;
            // The default case leaves parryAnimationType empty, so the Parry state later starts no
            // parry clip.
            default:
                PushEvent(new ActionState(STATE_ATTACK_LEFT, true));
                break;
        }

        PushEvent(new ActionState(STATE_IDLE, true));
        PushEvent(new ActionState(STATE_PARRY, false, new ActionStateParms(50, parryAnimationType)));
        // Tells CombatAction not to play the slice effect for this swipe and to run its normal
        // parry after 0.001.
        CombatAction.GetInstance().SwipeWasParrySoDontPlaySliceEffect = true;
        CombatAction.GetInstance().DoNormalParryAfterTime(0.001f);

        // Spawns parry dust at the hero's position when the Parry Dust pool exists.
        GameObjectPool parryDust = GameObjectPool.GetPool("Parry Dust");
        if (parryDust != null){
            parryDust.GetInstance(_HeroGameObject.transform.position);
        }
 
    }

    /// <summary>
    /// Steps run in a fixed order: the wrath stun timer first, then the debug keys, then the death
    /// checks that can stop the hero. After those come the finishing-window countdown and the
    /// delayed clip, and finally event processing and the hit clock.
    /// </summary>
    public void Update() {

        #region Wrath
        
        // This countdown uses Unity's Time.deltaTime, while the other countdowns here use
        // TimeHandler's DeltaTime.
        if (_TimerToPushEndWrathStateToDemon != -1) {
            _TimerToPushEndWrathStateToDemon -= Time.deltaTime;
            if (_TimerToPushEndWrathStateToDemon <= 0) {
                _TimerToPushEndWrathStateToDemon = -1;
                CombatAction.GetInstance()._CurOpponent.SetNextState();
                CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN_END, true));
                lzAnim[lzAnim.LastPlayedAnimation].speed = 1f;
            }
        }
        #endregion
        #region Debug
        // Z sets wrath to 100, then to 100 divided by the resulting normalized value, plus 10. If
        // 100 normalizes to 0.5, the second value is 210. The A key enters rage.
        if (Input.GetKeyUp(KeyCode.Z)) {
            Seltalio.data.CombatManager.Debug_SetWrathValue(100);
            Seltalio.data.CombatManager.Debug_SetWrathValue((int)(100 / Seltalio.data.CombatManager.GetCurrentWrathNormalized()) + 10);
        }

        if (Input.GetKeyUp(KeyCode.A)) {
            AngelRageMode(true);
        }
        #endregion

        // A dead hero whose current state is not Die gets a cancelling Die pushed. The early
        // return below only applies once Die is current, so this frame still reaches
        // ProcessNextEvent and switches to Die.
        if (
            !Seltalio.data.Hero.isAlive
            && _CurrentState != null && _CurrentState.GetName() != HeroController.STATE_DIE) 
        {
            PushEvent(new ActionState(STATE_DIE,true));
        }
        // Once the hero is dying, nothing below runs: no event processing, no finishing-window
        // countdown and no hit clock.
        if (_CurrentState != null && _CurrentState.GetName() == HeroController.STATE_DIE)
        {
            return;
        }

        // Only a positive value counts down. At zero the opponent moves to its next state, the
        // hero's wrath effect stops and the opponent's stun is cleared.
        if (ListenForWrathFinishingHit>0) {

            ListenForWrathFinishingHit -= TimeHandler.GetInstance().DeltaTime;
            if (ListenForWrathFinishingHit <= 0) {
                CombatAction.GetInstance()._CurOpponent.SetNextState();
                ListenForWrathFinishingHit = -1;
                Seltalio.data.Hero.ingameController.WrathEffect(false);
                CombatAction.GetInstance()._CurOpponent.SetIsStunned(false);
            }
        }

        #region Prayparry related to fix parry timing. 

        HandleDelayParryUpdate();

        #endregion
        #region MainUpdateFunction

        // A new event is processed when no clip is playing or a cancelling state was pushed. With
        // nothing pending, ProcessNextEvent falls back to Idle.
        if(!lzAnim.isPlaying || _NextState){
            _NextState = false;
            ProcessNextEvent();
        }

        // Advances the hit clock only after the first hit.
        if (_TimeSinceHit != -1) {
            _TimeSinceHit += TimeHandler.GetInstance().DeltaTime;
        }

        UpdateCurrentState();
        #endregion
    }
    /// <summary>
    /// Counts down the delayed clip set by PlayAnimationAfterTime. When the timer drops below 0, it
    /// logs an error, resets the timer to -1, plays the clip from 0 and plays the parry sounds for
    /// the current kind of opponent.
    /// </summary>
    public void HandleDelayParryUpdate()
    {
        if (_TimerForAnimationToPlayAfterTime != -1)
        {
            _TimerForAnimationToPlayAfterTime -= TimeHandler.GetInstance().DeltaTime;
            if (_TimerForAnimationToPlayAfterTime < 0)
            {
                Log.Error("BUG ANVÄND INTE DETTA LÄNGRE", null);
                _TimerForAnimationToPlayAfterTime = -1;

                lzAnim[_AnimationToPlayAfterTime].time = 0.0f;
                lzAnim.Play(_AnimationToPlayAfterTime);
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_ATTACK_PARRY, false); //Play SWORD SOUND on parry  

                bool isNemesis = false;
                EnemyController enemyController = CombatAction.GetInstance().EnemyControllerScript;
                if (enemyController != null) {
                    isNemesis = enemyController.enemy.isNemesis;
                }
                if (isNemesis) {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ATTACK_PARRY, false); //Play SOUND IF XARIEL IS WORKHORSING
                    Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_PARRY_VOICE, false);
                }
                else {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ATTACK_PARRY, false); //Play SOUND IF BLOCKER IS WORKHORSING
                    Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_PARRY_VOICE, false);
                }
            }
        }


    }
    /// <summary>
    /// Schedules a clip to start after aTime seconds through HandleDelayParryUpdate. It logs an
    /// error on every call, and a new call replaces any clip still pending.
    /// </summary>
    public void PlayAnimationAfterTime(string aAnimationToPlay, float aTime)
    {
        Log.Error("BUG ANVÄND INTE DETTA LÄNGRE", null);
        _AnimationToPlayAfterTime = aAnimationToPlay;
        _TimerForAnimationToPlayAfterTime = aTime;
    }

    /// <summary>
    /// Ignored while wrath is switched off through DebugTurnOffWrath, while the hero is dead and
    /// while the enemy is dead.
    /// </summary>
    private void OnRageEnter()
    {
        if (CombatAction.GetInstance().DebugTurnOffWrath) {
            return;
        }
        if (!Seltalio.data.Hero.isAlive) {
            return;
        }
		if(CombatAction.GetInstance().EnemyControllerScript.IsDead){
            return;
        }
		
		AngelRageMode(true);
		
        Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_START, true);
    }

    /// <summary>
    /// Wrath end from CombatManager always goes through AngelRageMode(false), which does nothing if
    /// rage is not active.
    /// </summary>
    private void OnRageLost()
    {
        AngelRageMode(false);
    }

    public string GetLastAttackState()
    {
        return LastAttackState;
    }
    /// <summary>
    /// Sets "Undefined" rather than the empty string the field starts with, so the two values mark
    /// different situations for callers of GetLastAttackState.
    /// </summary>
    public void ResetLastAttackState()
    {
        LastAttackState = "Undefined";
    }

    /// <summary>
    /// Returns the same value as GetTimeSinceLastHit: -1 before the first hit, then seconds since
    /// it.
    /// </summary>
    public float GetTimeSinceHit() {
        return _TimeSinceHit;
    }
}
