/*
 * Runs a blocking melee opponent as a stack-driven state machine. Attack sequences from
 * CombatSequenceNodePack become ActionState entries on _EventStack, and each entry that
 * ProcessNextEvent pops plays its animation, sounds and side effects. ProcessAI refills the stack
 * only when it is empty: it uses TutorialAI for the tutorial enemy and FuryTribeAI otherwise, and
 * forces stun states while the AI is paused, a health barrier is up or wrath is active. Every
 * frame, Update polls clip times and moves to the next state when an attack, parry, stun or roar
 * clip nears its end. Hits flow through ProcessHit and DoDamage into enemy health or the nemesis
 * health barrier, and the follow-up to a broken barrier runs later in the stun-end branch.
 */
using Seltalio.Common.Extensions;
using Seltalio.data;
using NodeSys;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Data = Seltalio.data;

/// <summary>
/// Holds the per-fight AI state for one enemy GameObject; the inherited _EventStack, _SeqList,
/// _CurrentState and lzAnim are shared by every method below, so the order in which they are
/// pushed, popped and cleared matters everywhere.
/// </summary>
public class BlockerOpponent : CombatOpponent
{
    /// <summary>
    /// Source of every sequence, node, transition and per-difficulty timing value used here; it
    /// must be assigned before ProcessAI or UpdateFramesBetweenAttackAndSpeed runs.
    /// </summary>
    public CombatSequenceLoader CombatSequenceNodePack;
    /// <summary>
    /// Passed to PlayAnim when the next attack starts, and reset to false right after that attack
    /// begins.
    /// </summary>
    bool _SkipBeginingOfNextAttack = false;
    /// <summary>
    /// While true, DoDamage sends hits to the barrier instead of health, ProcessAI queues stuns
    /// only, and the stun branch plays the barrier clip.
    /// </summary>
    public bool isBarrierAcitve = false;
    public bool isBarrierDissolvingAcitve = false;
    /// <summary>
    /// One-shot request for a 0.3 second blend into the next attack; Update sets it when it leaves
    /// a parry, stun end, fury or finished attack, and the attack branch clears it once used.
    /// </summary>
    bool BlendIntoNextAttack = true;
    /// <summary>
    /// Set by ActivateBarrier and cleared when the next attack starts; while set, Update does not
    /// take its concussion-end shortcut.
    /// </summary>
    public bool StunCommingFromHealthBarrier = false;
    /// <summary>
    /// Limits the health barrier to one activation; the animation branch clears it after calling
    /// ActivateBarrier.
    /// </summary>
    public bool isAllowedToActivateBarrier = true;
    public bool isAllowedToActivateFireBall = true;
    public bool isAllowedToActivateFireBallSecondTime = true;

    /// <summary>
    /// Frame counts loaded per difficulty by UpdateFramesBetweenAttackAndSpeed, each frame being
    /// 0.041666668 seconds; the first two shift parry-to-attack handover frames, the third trims
    /// finished attack clips or, when negative, adds idle frames after them.
    /// </summary>
    public int FrameBetweenAttackGlobal;
    public int FrameBetweenSequenceGlobal;
    public int FrameBetweenFinishedAttacksGlobal;
    public bool HaveStartedEarlyDissolveForNemesis = false;
    public bool Tutorial_TriggerNormalCombatAfterFinishingBlow = false;
    public bool Tutorial_NemesisSpeedUpPhase = false;
    /// <summary>
    /// Curve that Update evaluates during the tutorial speed-up phase to raise Difficulty; replaced
    /// from the sequence pack by UpdateFramesBetweenAttackAndSpeed.
    /// </summary>
    public AnimationCurve Tutorial_NemesisSpeedCurve = new AnimationCurve();
    public float Tutorial_NemesisSpeedRunningTime = 0.0f;
    /// <summary>
    /// Set by OnAttackDone when FrameBetweenFinishedAttacksGlobal is negative; Update then idles
    /// for that many frames instead of calling ProcessNextEvent.
    /// </summary>
    bool _DoIdleAfterHitAttack = false;
    /// <summary>
    /// Written by OnAttackDone with the clip name of the attack that finished while the hero was
    /// not playing a take-hit clip.
    /// </summary>
    string LastAttackThatHitPlayer = string.Empty;
    /// <summary>
    /// Seconds of demon wrath elapsed, with -1 meaning not running; Update ends the wrath after 3
    /// seconds and resets the timer to -1.
    /// </summary>
    float demonWrathTimer = -1.0f;
    /// <summary>
    /// Arms the single synthetic hit dealt during the airborne damage clip; it is re-armed during
    /// the clip's slowed opening and cleared once the hit is applied.
    /// </summary>
    bool _tempShouldPlayHit = true;

    /// <summary>
    /// Mark that the sequence just used raised the health barrier or reached the fireball landing
    /// clip; FuryTribeAI reads both to avoid a similar next sequence, then clears them.
    /// </summary>
    bool _lastSeqHealthBarrier = false;
    bool _lastSeqFireballBarrier = false;
    /// <summary>
    /// Health fraction loaded from the sequence pack by UpdateFramesBetweenAttackAndSpeed and also
    /// written to combat data under the same key.
    /// </summary>
    public float _NemesisValueToTriggerHealthBarrier = 0.75f;
    /// <summary>
    /// Only wraps the GameObject; the component lookups happen lazily in the properties below.
    /// </summary>
    public BlockerOpponent(GameObject aGameObject) : base(aGameObject) { }
    LazyAnimationList _animationList;
    /// <summary>
    /// Caches the LazyAnimationList of the wrapped GameObject; GetComponent is retried on every
    /// read while the cache is still null.
    /// </summary>
    LazyAnimationList lazyAnimation
    {
        get
        {
            if (_animationList == null)
            {
                _animationList = _GameObject.GetComponent<LazyAnimationList>();
            }
            return _animationList;
        }
    }

    EnemyController _enemyController;
    /// <summary>
    /// Also the only place that fills _enemyController, which boneList, DoDamage and
    /// CheckIfEnemyContainsDeathState read directly, so they see null until this property has been
    /// read once.
    /// </summary>
    EnemyController enemyController
    {
        get
        {
            if (_enemyController == null)
            {
                _enemyController = _GameObject.GetComponent<EnemyController>();
            }
            return _enemyController;
        }
    }

    BonePackage _boneList = null;
    /// <summary>
    /// Loads this character's bone map from Resources on the first read after _enemyController is
    /// set; any exception is logged, and whatever is cached, possibly null, is returned.
    /// </summary>
    public BonePackage boneList
    {
        get
        {
            try
            {
                if (_boneList == null && _enemyController != null)
                {
                    CharacterPackage.CharacterData cData = CharacterPackage.package.FindCharacter(_enemyController.CharacterName);
                    _boneList = Resources.Load(cData.boneMapPath) as BonePackage;
                }
            }
            catch
            {
                Debug.LogError("Failed attaching bone");
            }
            return _boneList;
        }
    }

    /// <summary>
    /// Hero model read from the global hero data on every access.
    /// </summary>
    GameObject _Hero { get { return Seltalio.data.Hero.ingameModel; } }

    /// <summary>
    /// Disabling also drops every queued state; in both cases an idle state is pushed on top, so
    /// the next popped state is idle.
    /// </summary>
    public override void Enable(bool aEnable)
    {
        base.Enable(aEnable);
        if (!aEnable)
        {
            _EventStack.Clear();
        }
        PushEvent(new ActionState(STATE_IDLE, true, new ActionStateParms()));
    }

    /// <summary>
    /// Plays hit sounds and effects, then applies the hero's NextHit either to enemy health through
    /// GameInterface.EnemyIsHit or to the nemesis barrier, and afterwards may start the corruption
    /// rift sequence; during wrath it can also interrupt the current state with a sideways damage
    /// reaction.
    /// </summary>
    void DoDamage()
    {
        // A dying enemy no longer reacts to hits.
        if (_CurrentState != null && _CurrentState.GetName() == STATE_DIE)
        {
            return;
        }

        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
        {
            SoundManager.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE, false, false);                       // INGAME SFX: SWORD TAKE DAMAGE (NEMESIS)
            SoundManager.GetInstance.Play(SoundType.XARIEL_TAKE_DAMAGE_VOICE, false, false);                // INGAME SFX VOICE: ANGEL TAKE DAMAGE (NEMESIS)
        }
        else
        {
            SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE, false, false);                       // INGAME SFX: BLOCKER TAKE DAMAGE
            SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKE_DAMAGE_VOICE, false, false);                // INGAME SFX VOICE: BLOCKER TAKE DAMAGE
        }
        SoundManager.GetInstance.Play(SoundType.ANGEL_ATTACK_HIT, false, false);                            // INGAME SFX: HERO HIT BY BLOCKER
        SoundManager.GetInstance.Play(SoundType.ANGEL_ATTACK_HIT_VOICE, false, false);                      // INGAME SFX VOICE: ANGEL ATTACK HIT 

        EffectEnum hit = EffectEnum.Hit;
        // During wrath without a barrier, the enemy reacts with a full sideways damage state only
        // when no clip node is set or a concussion or damage clip is running; other clips get the
        // small hit effect instead.
        if (Data.CombatManager.IsWrathActive() && !isBarrierAcitve)
        {
            if (_CurrentState.GetAnimNode() == null || _CurrentState.GetAnimNode().AnimationType == BaseAction.ActionType.ConcussionStart || _CurrentState.GetAnimNode().AnimationType == BaseAction.ActionType.DemonTakeDamageLeft || _CurrentState.GetAnimNode().AnimationType == BaseAction.ActionType.DemonTakeDamageRight)
            {
                string heroState = CombatAction.GetInstance()._Hero.GetCurrentEvent().GetName();
                // The reaction goes to the side opposite the hero's swing: a left attack pushes
                // the right damage state, while a right attack or any other hero state pushes the
                // left one, and SetNextState is called right after each push.
                if (heroState == HeroController.STATE_ATTACK_LEFT || heroState == HeroController.STATE_ATTACK_LEFT_DOWN || heroState == HeroController.STATE_ATTACK_LEFT_UP)
                {
                    PushEvent(new ActionState(STATE_TAKE_DAMAGE_RIGHT, GetNodeFromType(BaseAction.ActionType.DemonTakeDamageRight), false, null));
                    SetNextState();
                }
                else if (heroState == HeroController.STATE_ATTACK_RIGHT || heroState == HeroController.STATE_ATTACK_RIGHT_DOWN || heroState == HeroController.STATE_ATTACK_RIGHT_UP)
                {
                    PushEvent(new ActionState(STATE_TAKE_DAMAGE_LEFT, GetNodeFromType(BaseAction.ActionType.DemonTakeDamageLeft), false, null));
                    SetNextState();
                }
                else
                {
                    PushEvent(new ActionState(STATE_TAKE_DAMAGE_LEFT, GetNodeFromType(BaseAction.ActionType.DemonTakeDamageLeft), false, null));
                    SetNextState();
                }
            }
            else//This makes the small hits when taking damage during concussions not when other animations are playing
            {
                hit = EffectEnum.SmalHit;
            }
        }

        // Effect anchor is 1.7 units up and one unit forward of the enemy; for a Flying clip the
        // extra 1 up and one unit back gives 2.7 up with no forward offset.
        Vector3 pos = _GameObject.transform.position;
        if(GetCurrentEvent() != null && GetCurrentEvent().GetAnimNode() != null && GetCurrentEvent().GetAnimNode().name.Contains("Flying"))
        {
            pos += new Vector3(0, 1, 0) - _GameObject.transform.forward;
        }
        
        pos += new Vector3(0, 1.7f, 0) + _GameObject.transform.forward;
        // The standard hit effect is skipped while the hero's ListenForWrathFinishingHit is 0 or
        // more.
        if(CombatAction.GetInstance()._Hero.ListenForWrathFinishingHit < 0.0f)
        {
            Singleton<EffectManager>.GetInstance.PlayEffect(hit, pos);
        }
        

        // The parry take-hit effect plays on every hit, 0.7 above the anchor, one more unit
        // forward along the enemy's facing and 0.35 to its left.
        Singleton<EffectManager>.GetInstance.ParryDemonTakeHitEffect(pos + new Vector3(0, 0.7f, 0) + CombatAction.GetInstance().Enemy.transform.forward + CombatAction.GetInstance().Enemy.transform.right * -0.35f);

        // Reads the cached field, so it is false until the enemyController property has been read.
        bool isEnemyControlerWithEnemy = _enemyController != null && _enemyController.enemy != null;
        
        if (!isBarrierAcitve)
        {
            //For the last hit to tiggers the finishing blow sequence we do not want to set the health value cause we need to skip past all the checks in enemy is hit
            if (isEnemyControlerWithEnemy)
            {
                // Any missing link in the chain to the hero's NextHit ends DoDamage before health
                // changes and before the rift check.
                if (CombatAction.GetInstance() == null) { return; }
                if (CombatAction.GetInstance()._Hero == null) { return; }
                if (CombatAction.GetInstance()._Hero.NextHit == null) { return; }
                if (_enemyController == null) { return; }
                if (_enemyController.enemy == null) { return; }

                GameInterface.EnemyIsHit(CombatAction.GetInstance()._Hero.NextHit);
            }
            else
            {
                GameInterface.EnemyIsHit(CombatAction.GetInstance()._Hero.NextHit);
            }
        }
        else
        {
             // With the barrier up, the hero's NextHit goes to the barrier, whose Hit reports
             // whether it broke.
             bool barrierBroken = _GameObject.GetComponent<NemesisController>().HealthBarrier.Hit(CombatAction.GetInstance()._Hero.NextHit);

            //If the barrier is broken or dissolves by the players damage
            if(barrierBroken)
            {
                isBarrierAcitve = false;
                PlayWrathEffectAfterWrath = true;
                DestroyBarrierAfterWrath = true;
                CombatAction.GetInstance()._Hero.DoFinalBlow();
            }
        }

        // The rift check only runs outside wrath, outside the hero's downward combo, outside stun
        // end, and while both hero wrath timers are at or below 0.
        if (isEnemyControlerWithEnemy && !Seltalio.data.CombatManager.IsWrathActive() && !CombatAction.GetInstance()._Hero.lzAnim.IsPlaying("attackDownCombo") && _CurrentState.GetName() != STATE_STUN_END && CombatAction.GetInstance()._Hero._TimerToPushEndWrathStateToDemon <= 0.0f && CombatAction.GetInstance()._Hero.ListenForWrathFinishingHit <= 0.0f)
        {
            if (_enemyController.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3 && GameInterface.isAllowedToActivateRift && !isBarrierAcitve)
            {
                // Example: a maxLife of 200 gives a threshold of 170, so the rift starts when life
                // is above 0 and below 170; clearing isAllowedToActivateRift keeps it to one start
                // until that flag is set again.
                float maxHealthFloat = _enemyController.enemy.maxLife;
                float currentHealthInFloat = Seltalio.data.CombatManager.currentEnemyLife;
                if (currentHealthInFloat > 0 && currentHealthInFloat < maxHealthFloat * 0.85f)
                {
                    TriggerSpawnCurruptionRiftSeq("Rift");
                    GameInterface.isAllowedToActivateRift = false;
                }
            }
        }
    }

    /// <summary>
    /// Raises the nemesis barrier with aHealth points and stuns the enemy with the healing clip;
    /// StunCommingFromHealthBarrier keeps Update from leaving that stun through the concussion-end
    /// shortcut, and _lastSeqHealthBarrier makes FuryTribeAI avoid another healing sequence next.
    /// </summary>
    void ActivateBarrier(float aHealth)
    {
        isBarrierAcitve = true;
        _GameObject.GetComponent<NemesisController>().HealthBarrier.Activate(aHealth);
        PushEvent(new ActionState(STATE_STUN, true, new ActionStateParms()));
        lzAnim.CrossFade("healing");
        StunCommingFromHealthBarrier = true;

        _lastSeqHealthBarrier = true;
    }

    /// <summary>
    /// Refills the state stack only when it is empty. A paused AI or an active barrier yields one
    /// stun; wrath yields a stun unless the enemy is being hit, ending a stun or dying; otherwise
    /// the attack-aborted flag is cleared and the tutorial or normal sequence builder runs.
    /// </summary>
    void ProcessAI()
    {
        if (_EventStack.Peek() != null)
        {
            return;
        }
        if (GameHandler.GetInstance.EnemyAiPaused || isBarrierAcitve)
        {
            PushEvent(new ActionState(STATE_STUN, false, new ActionStateParms()));
            return;
        }
        // && binds tighter than ||, so this reads: wrath is on and the state is not Hit, StunEnd
        // or Die, or else the hero's end-wrath timer differs from -1, whatever the state.
        if (Data.CombatManager.IsWrathActive() && _CurrentState.GetName() != STATE_HIT && _CurrentState.GetName() != STATE_STUN_END && _CurrentState.GetName() != STATE_DIE || CombatAction.GetInstance()._Hero._TimerToPushEndWrathStateToDemon != -1.0f)
        {
            PushEvent(new ActionState(STATE_STUN, true));
            CombatAction.GetInstance().SetAttackAborted(false);
            return;
        }
        CombatAction.GetInstance().SetAttackAborted(false);

        if(enemyController.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
        {
            TutorialAI();
        }
        else
        {
            FuryTribeAI();
        }
    }
    /// <summary>
    /// Sequence key that TutorialAI passes to GetAnimSeq; the value Any also shuffles that
    /// sequence's nodes before they are pushed.
    /// </summary>
    public string CurrentAnimationSeq = "Left";
    NodeSys.AnimSequence _AnimationSeq = null;
    /// <summary>
    /// Makes the first sequence build load attack speed and frame timings; TutorialAI and
    /// FuryTribeAI share it, so only one of them does the load.
    /// </summary>
    bool FirstTime = true;
    /// <summary>
    /// When set, TutorialAI inserts one roar state and clears the flag.
    /// </summary>
    public bool StartWithTaunt = false;

    public void LoadAttackSeq(Data.CombatManager.DirectionEnum aDirection)
    {
        if (aDirection == CombatManager.DirectionEnum.Left)
        {
        }
    }

    /// <summary>
    /// Reads the frame gaps, attack speed, tutorial speed curve and barrier threshold for the
    /// current Difficulty and stores each value twice: in the shared combat data store, which other
    /// code reads by string key, and in this object's fields. It runs on the first sequence build
    /// and on every frame of the tutorial speed-up phase, so the values follow Difficulty as it
    /// rises.
    /// </summary>
    public void UpdateFramesBetweenAttackAndSpeed()
    {
        Data.CombatManager.GetCombatData().Set("FrameBetweenAttackGlobal", (float)CombatSequenceNodePack.GetFrameBetweenAttackGlobal(GameHandler.GetInstance.Difficulty));
        FrameBetweenAttackGlobal = CombatSequenceNodePack.GetFrameBetweenAttackGlobal(GameHandler.GetInstance.Difficulty);
        Data.CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed", CombatSequenceNodePack.GetAttackSpeedForDifficulty(GameHandler.GetInstance.Difficulty));
        Data.CombatManager.GetCombatData().Set("FrameBetweenSequenceGlobal", (float)CombatSequenceNodePack.GetFrameBetweenSequenceGlobal(GameHandler.GetInstance.Difficulty));
        FrameBetweenSequenceGlobal = CombatSequenceNodePack.GetFrameBetweenSequenceGlobal(GameHandler.GetInstance.Difficulty);
        Data.CombatManager.GetCombatData().Set("FrameBetweenFinishedAttacksGlobal", (float)CombatSequenceNodePack.GetFrameBetweenFinishedAttacksGlobal(GameHandler.GetInstance.Difficulty));
        FrameBetweenFinishedAttacksGlobal = CombatSequenceNodePack.GetFrameBetweenFinishedAttacksGlobal(GameHandler.GetInstance.Difficulty);
        Tutorial_NemesisSpeedCurve = CombatSequenceNodePack.GetNemesisTutorialSpeedCurve();
        Data.CombatManager.GetCombatData().Set("_NemesisValueToTriggerHealthBarrier", CombatSequenceNodePack.GetNemesisTriggerHealthBarrierValue());
        _NemesisValueToTriggerHealthBarrier = CombatSequenceNodePack.GetNemesisTriggerHealthBarrierValue();
    }
    /// <summary>
    /// Pushes the tutorial sequence, walking its nodes from last to first so that pops return them
    /// in order, each attack followed by its parry clip where one exists. With StunAfterParry set,
    /// stun states are added for every node. Only NODE entries are handled.
    /// </summary>
    void TutorialAI()
    {
        // Positive when the enemy's level is above the hero's; it selects the level-based attack
        // speed.
        int diffLevelToHero = Data.CombatManager.currentEnemy.level - Data.Hero.level;
        _AnimationSeq = CombatSequenceNodePack.GetAnimSeq(CurrentAnimationSeq);

        if(FirstTime)
        {
            FirstTime = false;
            // The level-based speed is written first, and UpdateFramesBetweenAttackAndSpeed then
            // overwrites the same key with the difficulty value, so the difficulty value is the
            // one that stays.
            Data.CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed", CombatSequenceNodePack.GetAttackSpeedForLevel(diffLevelToHero));
            UpdateFramesBetweenAttackAndSpeed();
        }
        CombatAction.GetInstance().UpdateSpeeds();

        if (CurrentAnimationSeq == "Any")
        {
            // The shuffle result is not assigned, so the loaded sequence's node list itself is
            // reordered.
            _AnimationSeq.nodeList.Shuffle();
        }
        for (int i = _AnimationSeq.nodeList.Count - 1; i >= 0; i--)
        {
            CurrentSequenceName = _AnimationSeq.name;
            
            if (_AnimationSeq.nodeList[i].type == NodeType.NODE)
            {
                AnimNode node = _AnimationSeq.nodeList[i] as AnimNode;

                if (StunAfterParry)
                {
                    PushEvent(new ActionState(STATE_STUN, node, false));
                    PushEvent(new ActionState(STATE_STUN_END, node, false));
                }

                // The last node's parry is pushed first, so it pops after that node's attack and
                // closes the sequence with a recovery.
                if (i == _AnimationSeq.nodeList.Count - 1 && node.ParryClip.itemName.Length > 0)
                {
                    PushEvent(new ActionState(STATE_PARRY, node, false));
                }

                PushEvent(new ActionState(STATE_ATTACK, node, false));

                // Pushed after attack i, so the previous node's parry pops just before it, giving
                // the order attack i-1, parry i-1, attack i.
                if (i - 1 >= 0)
                {
                    AnimNode prevNode = _AnimationSeq.nodeList[(i - 1)] as AnimNode;

                    if (node.IsBaseAttack && prevNode.ParryClip.itemName.Length > 0)
                    {
                        PushEvent(new ActionState(STATE_PARRY, prevNode, false));
                    }
                }

                // Pushed during the first pass, which handles the last node, so it pops after
                // every entry added for earlier nodes; in a one-node sequence the roar comes
                // first.
                if (StartWithTaunt)
                {
                    PushEvent(new ActionState(STATE_ROAR, node, false));
                    StartWithTaunt = false;
                }
            }
            

        }
    }

    //Triggers the sequences in SeqList in configurable directions. An event stack will be made so lets see how that runs
    public void TriggerFlyingFireballSeq(string aSeqToTrigger)
    {
        //Set the camera correctly
        CombatCameraAction combatCamAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();
        // Replaces the planned actions with the named sequence: the camera returns to normal
        // combat, both queues are emptied, the sequence becomes the only _SeqList entry,
        // FuryTribeAI pushes it and SetNextState moves on. FuryTribeAI removes the sequence
        // afterwards, so the next build draws from the level list again.
        combatCamAction.NormalCombatSettings();

        _EventStack.Clear();
        _SeqList.Clear();
        AnimSequence animSeq = CombatSequenceNodePack.GetAnimSeq(aSeqToTrigger);
        _SeqList.Add(animSeq);
        FuryTribeAI();
        SetNextState();

        Debug.Log("TriggeredFirballll");
    }

    /// <summary>
    /// Same steps as TriggerFlyingFireballSeq; DoDamage calls it with the Rift sequence.
    /// </summary>
    public void TriggerSpawnCurruptionRiftSeq(string aSeqToTrigger)
    {
        //Set the camera correctly
        CombatCameraAction combatCamAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();
        combatCamAction.NormalCombatSettings();

        _EventStack.Clear();
        _SeqList.Clear();
        AnimSequence animSeq = CombatSequenceNodePack.GetAnimSeq(aSeqToTrigger);
        _SeqList.Add(animSeq);
        FuryTribeAI();
        SetNextState();
    }

    /// <summary>
    /// Builds the next non-tutorial sequence, treating _SeqList as a stack: the last sequence is
    /// pushed and then removed, and an empty list is refilled for the enemy's level. Base attacks
    /// become attack and parry states as in TutorialAI, other nodes become plain animation states,
    /// and each node of a nested list is pushed as an attack.
    /// </summary>
    void FuryTribeAI()
    {
        if (_SeqList.Count <= 0)
        {
            int diffLevelToHero = Data.CombatManager.currentEnemy.level - Data.Hero.level;
            // The first refill also loads speeds and frame timings.
            _SeqList = CombatSequenceNodePack.GetAnimList(Data.CombatManager.currentEnemy.level);

            if (FirstTime)
            {
                FirstTime = false;
                Data.CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed", CombatSequenceNodePack.GetAttackSpeedForLevel(diffLevelToHero));
                UpdateFramesBetweenAttackAndSpeed();
            }
            CombatAction.GetInstance().UpdateSpeeds();
        }

        //If the last attacksequence contained the health barrier we want to make sure that we chooses a diffrent one
        if (_lastSeqHealthBarrier)
        {
            // Shuffles until the last sequence no longer contains the healing clip, and stops
            // after 50 tries; a single queued sequence cannot change through shuffling.
            int iterations = 0;

            bool didContainHealthBarrier = SearchSequenceForHealthBarrier(_SeqList[_SeqList.Count - 1].nodeList);
            while (didContainHealthBarrier && iterations < 50)
            {
                _SeqList.Shuffle();
                didContainHealthBarrier = SearchSequenceForHealthBarrier(_SeqList[_SeqList.Count - 1].nodeList);
                iterations++;
            }
        }

        //If the last attacksequence contained the fireball we want to make sure that we chooses a diffrent one
        if (_lastSeqFireballBarrier)
        {
            int iterations = 0;

            // Same retry for the fireball landing clip, up to 50 shuffles.
            bool didContainHealthBarrier = SearchSequenceForFireBall(_SeqList[_SeqList.Count - 1].nodeList);
            while (didContainHealthBarrier && iterations < 50)
            {
                _SeqList.Shuffle();
                didContainHealthBarrier = SearchSequenceForFireBall(_SeqList[_SeqList.Count - 1].nodeList);
                iterations++;
            }
        }

        // Walks the chosen last sequence backwards so that its first node pops first.
        for (int i = _SeqList[_SeqList.Count - 1].nodeList.Count - 1; i >= 0; i--)
        {
            CurrentSequenceName = _SeqList[_SeqList.Count - 1].name;

            if (_SeqList[_SeqList.Count - 1].nodeList[i].type == NodeType.NODE)
            {
                AnimNode node = _SeqList[_SeqList.Count - 1].nodeList[i] as AnimNode;

                if (node.IsBaseAttack)
                {


                    // Same ordering as TutorialAI: the last node's parry ends the sequence, and
                    // each earlier node's parry sits between that node's attack and the next one.
                    if (i == _SeqList[_SeqList.Count - 1].nodeList.Count - 1 && node.ParryClip.itemName.Length > 0)
                    {
                        PushEvent(new ActionState(STATE_PARRY, node, false));
                    }

                    PushEvent(new ActionState(STATE_ATTACK, node, false));

                    if (i - 1 >= 0)
                    {
                        AnimNode prevNode = _SeqList[_SeqList.Count - 1].nodeList[(i - 1)] as AnimNode;

                        if (node.IsBaseAttack && prevNode.ParryClip.itemName.Length > 0)
                        {
                            PushEvent(new ActionState(STATE_PARRY, prevNode, false));
                        }
                    }
                }
                else
                {
                    PushEvent(new ActionState(STATE_ANIMATION, node, false));

                    // A flying animation right after a base attack gets that attack's parry popped
                    // just before it, so the attack recovers before the flight.
                    if(node.name.Contains("Flying") && i > 0)
                    {
                        AnimNode prevNode = _SeqList[_SeqList.Count - 1].nodeList[(i - 1)] as AnimNode;
                        if (prevNode.IsBaseAttack)
                        {
                            PushEvent(new ActionState(STATE_PARRY, prevNode, false));
                        }
                    }
                }
            }

            if (_SeqList[_SeqList.Count - 1].nodeList[i].type == NodeType.NODE_LIST)
            {
                // Inner nodes are pushed as attacks whether or not they are base attacks.
                AnimSequence seq = _SeqList[_SeqList.Count - 1].nodeList[i] as AnimSequence;

                for (int j = seq.nodeList.Count - 1; j >= 0; j--)
                {
                    AnimNode node = seq.nodeList[j] as AnimNode;

                    if (j == seq.nodeList.Count - 1 && node.ParryClip.itemName.Length > 0)
                    {
                        PushEvent(new ActionState(STATE_PARRY, node, false));
                    }

                    PushEvent(new ActionState(STATE_ATTACK, node, false));

                    if (j - 1 >= 0)
                    {
                        AnimNode prevNode = seq.nodeList[(j - 1)] as AnimNode;

                        if (node.IsBaseAttack && prevNode.ParryClip.itemName.Length > 0)
                        {
                            PushEvent(new ActionState(STATE_PARRY, prevNode, false));
                        }
                    }
                }

                // A top-level node before the nested list has its parry pushed without checking
                // for a parry clip.
                if (i - 1 >= 0)
                {
                    if (_SeqList[_SeqList.Count - 1].nodeList[i - 1].type == NodeType.NODE)
                    {
                        PushEvent(new ActionState(STATE_PARRY, _SeqList[_SeqList.Count - 1].nodeList[i - 1] as AnimNode, false));
                    }
                }
            }
        }
        // Consumes the pushed sequence and clears both last-sequence marks, so each mark affects
        // only one selection.
        _SeqList.RemoveAt(_SeqList.Count - 1);
        _lastSeqHealthBarrier = false;
        _lastSeqFireballBarrier = false;
    }

    /// <summary>
    /// True when any node in the list plays the healing clip, which is how health-barrier sequences
    /// are recognised; each entry is cast to AnimNode.
    /// </summary>
    public bool SearchSequenceForHealthBarrier(List<NodePanel> aNodeList)
    {
        for (int i = 0; i < aNodeList.Count; i++)
        {
            AnimNode node = aNodeList[i] as AnimNode;
            if(node.AttackClip.itemName == "healing")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any node plays land_v019, the landing clip the stun and animation branches treat
    /// as the end of a fireball flight.
    /// </summary>
    public bool SearchSequenceForFireBall(List<NodePanel> aNodeList)
    {
        for (int i = 0; i < aNodeList.Count; i++)
        {
            AnimNode node = aNodeList[i] as AnimNode;
            if (node.AttackClip.itemName == "land_v019")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Debug overlay listing the queued sequence names at x 10 from y 400, one row every 20 pixels,
    /// with the header 20 pixels above the first row.
    /// </summary>
    public void OnGUI()
    {
        int x = 10; int y = 400;
        GUI.Label(new Rect(x, y - 20, 200, 200), "Seq List:");
        for (int i = 0; i < _SeqList.Count; i++)
        {
            GUI.Label(new Rect(x + 10, y + 20 * i, 200, 200), _SeqList[i].name);
        }
    }

    /// <summary>
    /// Clears the current attack, drops the attacking flag and marks the attack aborted in
    /// CombatAction; used by the idle, stun, stun-end, death and win states.
    /// </summary>
    void NoAttack()
    {
        _CurrentAttack = null;
        SetIsAttacking(false);
        CombatAction.GetInstance().SetAttackAborted(true);
    }

    /// <summary>
    /// Handles a Hit state: a blockable attack whose state parms carry the parry flag defers the
    /// parry to the parry frame through WhenOnParryFrameDoParry, and any other hit applies damage.
    /// </summary>
    void ProcessHit()
    {
        if (_CurrentAttack != null && _CurrentAttack.CanBeBlocked())
        {
            if (_CurrentState.GetParms().GetBool(HeroController.EVENT_WAS_PARRY, false))
            {
                WhenOnParryFrameDoParry = true;
            }
            else if (_CurrentState != null)
            {
                DoDamage();
            }
        }
        else
        {
            DoDamage();
        }
    }

    //Is called when a parry happens in the CombatAction. Called from the enemy.
    public override void TriggerParryAtParryFrame()
    {
        //CUE - if can be parried
        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
        {
            Singleton<SoundManager>.GetInstance.Stop(SoundType.XARIEL_ATTACK_SWING_VOICE);                           // STOP SFX VOICE: NEMESIS ATTACK SWING
        }
        else
        {
            Singleton<SoundManager>.GetInstance.Stop(SoundType.BLOCKER_ATTACK_SWING_VOICE);                           // STOP SFX VOICE: BLOCKER ATTACK SWING
        }

        // Clears CombatAction's parry bookkeeping, then advances at once instead of waiting for
        // the attack clip to end.
        CombatAction.GetInstance().ResetParryValues();
        ProcessNextEvent();
    }

    /// <summary>
    /// Advances only when states are queued; with an empty stack, the checks in Update lead to
    /// ProcessNextEvent and ProcessAI, which refills it.
    /// </summary>
    public override void OnAnimationDone()
    {
        if (GetStackCount() > 0)
        {
            ProcessNextEvent();
        }
    }

    /// <summary>
    /// Central transition: it may push forced stun states, lets ProcessAI refill an empty stack,
    /// pops the next state into _CurrentState and runs the branch for its name. Update,
    /// OnAnimationDone and TriggerParryAtParryFrame call it. The final null check gives every
    /// current state a parms object for later GetParms reads.
    /// </summary>
    public void ProcessNextEvent()
    {
        if (_CurrentState != null && _CurrentState.GetName() == STATE_DIE)
        {
            return;
        }

        // During wrath a stun is pushed unless the enemy is in Hit or the next entry is already
        // Hit or Stun, which keeps the enemy stunned between wrath hits.
        if (Data.CombatManager.IsWrathActive() && !CombatAction.GetInstance().EnemyControllerScript.IsDead)
        {
            if (_CurrentState == null || _CurrentState.GetName() != STATE_HIT)
            {
                if (_EventStack.Peek() == null || (_EventStack.Peek().GetName() != STATE_HIT && _EventStack.Peek().GetName() != STATE_STUN))
                {
                    PushEvent(new ActionState(STATE_STUN, false));
                }
            }
        }

        // When both hero wrath timers are set (not -1) and the enemy is alive, another stun is
        // forced.
        if (CombatAction.GetInstance()._Hero.ListenForWrathFinishingHit != -1 && CombatAction.GetInstance()._Hero._TimerToPushEndWrathStateToDemon != -1 && !CombatAction.GetInstance().EnemyControllerScript.IsDead)
        {
            PushEvent(new ActionState(STATE_STUN, true));
        }

        // Runs after the forced pushes, so in those cases ProcessAI sees a non-empty stack and
        // adds nothing.
        ProcessAI();
        _CurrentState = _EventStack.Pop();

        // A flying base attack that was parried, though not perfectly, is skipped: the next entry
        // replaces it and the fireball-destroyed effect is armed.
        if (CombatAction.GetInstance().IsFlying() && WhenOnParryFrameDoParry && GetCurrentEvent().GetAnimNode().IsBaseAttack && !CombatAction.GetInstance()._WasPerfectParry)
        {
            Singleton<EffectManager>.GetInstance.PlayFireballDestroyedOnNextParry = true;
            _CurrentState = _EventStack.Pop();
        }

        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
        {
            SoundManager.GetInstance.Play(SoundType.XARIEL_ANIMATION_START, false, false);                                // INGAME SFX: ANIMATION START
            SoundManager.GetInstance.Play(SoundType.XARIEL_ARMOUR_CLOTH, true, false);                                     // INGAME SFX: BLOCKER ARMOUR CLOTH
        }
        else
        {
            SoundManager.GetInstance.Play(SoundType.BLOCKER_ANIMATION_START, false, false);                                // INGAME SFX: ANIMATION START
            SoundManager.GetInstance.Play(SoundType.BLOCKER_ARMOUR_CLOTH, true, false);                                     // INGAME SFX: BLOCKER ARMOUR CLOTH
        }

        if (_CurrentState.GetName() == STATE_IDLE)
        {
            NoAttack();
        }
        else if (_CurrentState.GetName() == STATE_STUN)
        {
            NoAttack();

            if (enemyController.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
            {
                NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.Concussion);
                BaseAction.PlayAnim(_GameObject, node, true);
            }
            else
            {
                // A last clip whose name contains fireball, fly or land counts as a fireball
                // flight, which ends with the landing and blinded clips instead of a concussion.
                bool fireBallIsLastThatPlayed = false;
                if (lzAnim.LastPlayedAnimation.Contains("fireball") || lzAnim.LastPlayedAnimation.Contains("fly") || lzAnim.LastPlayedAnimation.Contains("land"))
                {
                    fireBallIsLastThatPlayed = true;
                }

                // Clip choice, checked in order: a fresh stun without barrier or flight plays
                // ConcussionStart, an active barrier plays the barrier clip, a flight plays the
                // landing at 1.5 speed followed by the blinded clip with the nemesis camera, and
                // an ongoing stun plays the Concussion loop.
                if (!GetIsStunned() && !isBarrierAcitve && !fireBallIsLastThatPlayed)
                {
                    NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.ConcussionStart);
                    BaseAction.PlayAnim(_GameObject, node, false);
                }
                else if (isBarrierAcitve)
                {
                    NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.HealthBarrierAnim);
                    BaseAction.PlayAnim(_GameObject, node, false);
                }
                else if (fireBallIsLastThatPlayed)
                {
                    lzAnim.Play("land_v019");
                    lzAnim["land_v019"].speed = 1.5f;
                    lzAnim.CrossFadeQueued("blinded_v008");
                    CombatCameraAction combatCamAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();
                    combatCamAction.NemesisSettings();
                }
                else
                {
                    NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.Concussion);
                    BaseAction.PlayAnim(_GameObject, node, false);
                }
            }
            // Set after the clip is chosen, so GetIsStunned above still reflects the state before
            // this stun.
            SetIsStunned(true);
        }
        else if (_CurrentState.GetName() == STATE_STUN_END)
        {
            // Concussion end: slow motion outside wrath, damage sounds, the end clip, then the
            // effects deferred from wrath or a broken barrier.
            if (!CombatAction.GetInstance().GetIsWrathActive())
            {
                TimeHandler.GetInstance().CombatSlowmotion();
            }

            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                SoundManager.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE, false, false);                       // INGAME SFX: SWORD TAKE DAMAGE (NEMESIS)
                SoundManager.GetInstance.Play(SoundType.XARIEL_TAKE_DAMAGE_VOICE, false, false);                // INGAME SFX VOICE: ANGEL TAKE DAMAGE (NEMESIS)
            }
            else
            {
                SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE, false, false);                       // INGAME SFX: BLOCKER TAKE DAMAGE
                SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKE_DAMAGE_VOICE, false, false);                // INGAME SFX VOICE: BLOCKER TAKE DAMAGE
            }

            // In the tutorial, unless stuns follow parries, the rest of the queued sequence is
            // dropped so that the AI builds a new one after the stun.
            if (!Seltalio.data.Hero.playerProfile.isTutorialOver && !StunAfterParry)
            {
                _EventStack.Clear();

            }
            NoAttack();
            NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.ConcussionEnd);
            BaseAction.PlayAnim(_GameObject, node, false);

            // With StunAfterParry the enemy still counts as stunned after the end clip.
            if (!StunAfterParry)
            {
                SetIsStunned(false);
            }
            else
            {
                SetIsStunned(true);
            }

            Data.Hero.ingameController.WrathEffect(false);

            // PlayWrathEffectAfterWrath and DestroyBarrierAfterWrath are set by DoDamage when the
            // barrier breaks; each is cleared after use, so the explosion and the dissolve happen
            // once.
            if (Data.CombatManager.IsWrathActive() || PlayWrathEffectAfterWrath)
            {
                Singleton<EffectManager>.GetInstance.WrathHitEffect(_GameObject.transform.Find("WrathHitEffectNode").transform.position, _GameObject.transform.Find("WrathHitEffectNode").transform.rotation);
                PlayWrathEffectAfterWrath = false;
                Singleton<SoundManager>.GetInstance.Play(SoundType.ANGEL_WRATH_EXPLOSION, true, false);
            }

            if (DestroyBarrierAfterWrath)
            {
                _GameObject.GetComponent<NemesisController>().HealthBarrier.Dissolve();
                DestroyBarrierAfterWrath = false;
            }

            Singleton<EffectManager>.GetInstance.AngelRage(false);
        }
        else if (_CurrentState.GetName() == STATE_TAKE_DAMAGE_LEFT)
        {
            // Plays the side-specific damage clip chosen in DoDamage, with the stunned-damage
            // sounds.
            BaseAction.PlayAnim(_GameObject, _CurrentState.GetAnimNode(), false);

            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                SoundManager.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE_STUNNED, false, false);                 // INGAME SFX: SWORD TAKE DAMAGE
                SoundManager.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE_STUNNED_VOICE, false, false);            // INGAME SFX VOICE: ANGEL TAKE DAMAGE (NEMESIS)
            }
            else
            {
                SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE_STUNNED, false, false);                 // INGAME SFX: SWORD TAKE DAMAGE
                SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE_STUNNED_VOICE, false, false);           // INGAME SFX VOICE: BLOCKER TAKE DAMAGE
            }
        }
        else if (_CurrentState.GetName() == STATE_TAKE_DAMAGE_RIGHT)
        {
            BaseAction.PlayAnim(_GameObject, _CurrentState.GetAnimNode(), false);

            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                SoundManager.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE_STUNNED, false, false);                 // INGAME SFX: SWORD TAKE DAMAGE
                SoundManager.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE_STUNNED_VOICE, false, false);            // INGAME SFX VOICE: ANGEL TAKE DAMAGE (NEMESIS)
            }
            else
            {
                SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE_STUNNED, false, false);                 // INGAME SFX: SWORD TAKE DAMAGE
                SoundManager.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE_STUNNED_VOICE, false, false);           // INGAME SFX VOICE: BLOCKER TAKE DAMAGE
            }
        }
        else if (_CurrentState.GetName() == STATE_HIT)
        {
            ProcessHit();
        }
        else if (_CurrentState.GetName() == STATE_DIE)
        {
            // NoAttack, then the death clip with a 0.3 second blend; Enable(false) afterwards
            // leaves only an idle state queued, and the death guard at the top keeps later calls
            // from replacing this state.
            NoAttack();
            NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.Death);
            BaseAction.PlayAnim(_GameObject, node, false, 0.3f);

            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                SoundManager.GetInstance.Play(SoundType.XARIEL_DIE, false, false);                   // INGAME SFX: BLOCKER DIE
            }
            else
            {
                SoundManager.GetInstance.Play(SoundType.BLOCKER_DIE, false, false);                   // INGAME SFX: BLOCKER DIE
            }

            Enable(false);
            Data.Hero.ingameController.WrathEffect(false);
        }
        else if (_CurrentState.GetName() == STATE_ANIMATION)
        {
            BaseAction.PlayAnim(_GameObject, _CurrentState.GetAnimNode(), false, 0.3f);

            // Barrier strength is maxLife times the nemesis shield percentage, so 1000 and 0.25
            // give a 250-point barrier; it is raised only while isAllowedToActivateBarrier is set,
            // and that flag is then cleared.
            if(_CurrentState.GetAnimNode().AnimationType == BaseAction.ActionType.HealthBarrierAnim && isAllowedToActivateBarrier)
            {
                float maxHealthFloat = _enemyController.enemy.maxLife;
                ActivateBarrier(maxHealthFloat * EnemyData.GetNemesisInfo(Data.CombatManager.currentEnemy.uniqueID).shieldPercentHealth);
                Singleton<EffectManager>.GetInstance.WrathHitEffect(_GameObject.transform.Find("WrathHitEffectNode").transform.position, _GameObject.transform.Find("WrathHitEffectNode").transform.rotation);
                isAllowedToActivateBarrier = false;
            }

            // The camera follows the flight: the jump-back clip restores normal settings, while
            // the landing clip switches to the nemesis view and marks the sequence as a fireball
            // one for FuryTribeAI.
            if (_CurrentState.GetAnimNode().AttackClip.itemName == "jumpbackflyup_v015")
            {
                CombatCameraAction combatCamAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();
                combatCamAction.NormalCombatSettings();
            }
            else if(_CurrentState.GetAnimNode().AttackClip.itemName == "land_v019")
            {
                CombatCameraAction combatCamAction = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();
                combatCamAction.NemesisSettings();
                _lastSeqFireballBarrier = true;
            }
        }
        else if (_CurrentState.GetName() == STATE_ATTACK)
        {
            // Attack start: the blend is 0.3 seconds only when BlendIntoNextAttack was requested,
            // and the pending skip time is first passed through
            // CheckSoWeDontSkipToMuchOfAnimation.
            StunCommingFromHealthBarrier = false;
            _CurrentAttack = GetAttackFromActionType(_CurrentState.GetAnimNode().AnimationType);
            _CurrentAttack.AnimNode = _CurrentState.GetAnimNode();

            float blendTime = 0;
            if (BlendIntoNextAttack)
            {
                BlendIntoNextAttack = false;
                blendTime = 0.3f;
            }

            TimeToBlendIntoNextAttack = CheckSoWeDontSkipToMuchOfAnimation(TimeToBlendIntoNextAttack, _CurrentState.GetAnimNode());

            BaseAction.PlayAnim(_GameObject, _CurrentState.GetAnimNode(), _SkipBeginingOfNextAttack, blendTime, TimeToBlendIntoNextAttack);
            lazyAnimation.SlowDownAnimationForTime(_CurrentState.GetAnimNode().AttackClip.itemName, 0.1f, TimeToSlowDownNextAttack, TimeToOffsetSlowdownCurve);
            // The one-shot blend, slowdown and offset times are zeroed after use so they apply to
            // this attack only.
            TimeToBlendIntoNextAttack = 0.0f;
            TimeToSlowDownNextAttack = 0.0f;
            TimeToOffsetSlowdownCurve = 0.0f;

            _CurrentState.SetParms(new ActionStateParms(EVENT_IS_ATTACKING, true));
            SetIsAttacking(true);
            _SkipBeginingOfNextAttack = false;

            // For the nemesis, clips with arm in their name show the arm, and any other attack
            // hides it if it is shown.
            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                if (_CurrentState.GetAnimNode().AttackClip.itemName.Contains("arm"))
                {
                    _enemyController.GetComponent<NemesisController>().ActivateArm();
                }
                else
                {
                    if (_enemyController.GetComponent<NemesisController>().ArmIsActive)
                    {
                        _enemyController.GetComponent<NemesisController>().DeActivateArm();
                    }
                }
            }
        }
        else if (_CurrentState.GetName() == STATE_PARRY)
        {
            // Parry state plays the parry clip with a keyframe event that hands over to the next
            // attack. The event frame is the transition's FromCuteFrame minus the gap frames,
            // capped at the clip's length in frames minus 7, with the excess passed on as an
            // argument, and raised to at least frame 1.
            bool shouldStartAtDifferentFrame = false;
            int differentFrameAmount = 0;

            NodeSys.AnimNode node = CombatSequenceNodePack.GetNodeForAnimationClipName(_CurrentState.GetAnimNode().ParryClip.itemName); ;
            // A flying parry instead hides the first child of the shell object and adds no
            // handover event.
            if (GetCurrentEvent().GetAnimNode().name.Contains("Flying"))
            {
                _GameObject.transform.Find("TankShell(Clone)").transform.GetChild(0).gameObject.SetActive(false);
            }
            else if (_EventStack.Peek() != null)
            {
                Transition transition = GetTranstition(node.Transitions, _EventStack.Peek().GetAnimNode().AttackClip.itemName);
                if (transition != null)
                {

                    // Example: a 2.0 second parry clip is 48 frames, so the cap is 41;
                    // FromCuteFrame 50 with a gap of 4 gives 46, over the cap, so
                    // differentFrameAmount becomes 5 and the event fires at frame 41.
                    int frameToDoParry = transition.FromCuteFrame - FrameBetweenAttackGlobal;
                    if (frameToDoParry > ((lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length / 0.041666668f) - 7))
                    {
                        shouldStartAtDifferentFrame = true;
                        differentFrameAmount = frameToDoParry - (int)((lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length / 0.041666668f) - 7);
                        frameToDoParry = (int)((lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length / 0.041666668f)) - 7;
                    }


                    if (frameToDoParry <= 0)
                    {
                        frameToDoParry = 1;
                    }
                    // Event arguments in order: the next attack node, its start frame (ToCuteFrame
                    // plus the gap, at least 0), the blend speed, the negated blend midpoint
                    // offset, and the frames cut by the cap or 0.
                    LzAnimationEvent ev = new LzAnimationEvent(frameToDoParry, "FunctionWithArguments", "EnemyKickbackDone");
                    List<System.Object> objectList = new List<System.Object>();

                    objectList.Add(_EventStack.Peek().GetAnimNode());

                    int nextAttackStartFrame = transition.ToCuteFrame + FrameBetweenAttackGlobal;

                    if (nextAttackStartFrame < 0)
                    {
                        nextAttackStartFrame = 0;
                    }
                    objectList.Add(nextAttackStartFrame);
                    objectList.Add(transition.BlendSpeed);
                    objectList.Add(-transition.BlendMidPointOffset);

                    if (shouldStartAtDifferentFrame)
                    {
                        objectList.Add(differentFrameAmount);
                    }
                    else
                    {
                        objectList.Add(0);
                    }

                    ev.otherValues = objectList;
                    // Appended to the parry node's own event list, which is the list handed to
                    // Play below.
                    node.KeyFrameEvents.Add(ev);

                    if (_EventStack.Peek() != null)
                    {
                        // The parry clip takes the next attack's playback speed so that both run
                        // at the same rate.
                        lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].speed = lazyAnimation[(_EventStack.Peek().GetAnimNode().AttackClip.itemName)].speed;
                    }
                }
                else
                {
                    Debug.LogWarning("Missing transitions:" + _CurrentState.GetAnimNode().ParryClip.itemName + " to " + _EventStack.Peek().GetAnimNode().AttackClip.itemName);
                }
            }
            else if (_SeqList.Count > 0)
            {
                // With the stack empty but sequences queued, the next attack is the first node of
                // the last queued sequence, which FuryTribeAI pushes next, so the sequence gap is
                // subtracted as well.
                NodeSys.AnimNode nodeToCheckForTran = _SeqList[_SeqList.Count - 1].nodeList[0] as AnimNode;
                Transition transition = GetTranstition(node.Transitions, nodeToCheckForTran.AttackClip.itemName);
                if (transition != null)
                {
                    int frameToDoParry = transition.FromCuteFrame - FrameBetweenAttackGlobal - FrameBetweenSequenceGlobal;
                    if (frameToDoParry > ((lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length / 0.041666668f) - 7))
                    {
                        shouldStartAtDifferentFrame = true;
                        differentFrameAmount = frameToDoParry - (int)((lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length / 0.041666668f) - 7);
                        frameToDoParry = (int)((lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length / 0.041666668f)) - 7;

                    }

                    if (frameToDoParry <= 0)
                    {
                        frameToDoParry = 1;
                    }
                    LzAnimationEvent ev = new LzAnimationEvent(frameToDoParry, "FunctionWithArguments", "EnemyKickbackDone");
                    List<System.Object> objectList = new List<System.Object>();

                    objectList.Add(nodeToCheckForTran);

                    int nextAttackStartFrame = transition.ToCuteFrame + FrameBetweenAttackGlobal + FrameBetweenSequenceGlobal;
                    if (nextAttackStartFrame < 0)
                    {
                        nextAttackStartFrame = 0;
                    }
                    objectList.Add(nextAttackStartFrame);
                    objectList.Add(transition.BlendSpeed);
                    objectList.Add(-transition.BlendMidPointOffset);

                    if (shouldStartAtDifferentFrame)
                    {
                        objectList.Add(differentFrameAmount);
                    }
                    else
                    {
                        objectList.Add(0);
                    }
                    ev.otherValues = objectList;
                    node.KeyFrameEvents.Add(ev);

                    lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].speed = lazyAnimation[(nodeToCheckForTran.AttackClip.itemName)].speed;
                }
                else
                {
                    Debug.LogWarning("No transition from: " + nodeToCheckForTran.AttackClip.itemName + " to " + node.AttackClip.itemName);
                }
            }
            //CUE - parry animation
            else
            {
                Debug.LogWarning("Unhandled transition when the seq list is empty so we dont know what will come next: Blend to idle");

            }

            // Plays the parry clip with the node's keyframe events; with nothing queued there is
            // no handover event.
            lazyAnimation.Play(_CurrentState.GetAnimNode().ParryClip.itemName, node.KeyFrameEvents);
        }
        else if (_CurrentState.GetName() == STATE_ROAR)
        {
            //CUE - cue to trigger if should only play one time
            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                SoundManager.GetInstance.Play(SoundType.XARIEL_ROAR, false, false);                   // INGAME SFX: BLOCKER ROAR (NEMESIS)
            }
            else
            {
                SoundManager.GetInstance.Play(SoundType.BLOCKER_ROAR, false, false);                   // INGAME SFX: BLOCKER ROAR
            }

            // Roar plays the fury clip and marks the attack aborted; Update advances near the end
            // of the fury clip.
            NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.DemonFury);
            BaseAction.PlayAnim(_GameObject, node, false);

            CombatAction.GetInstance().SetAttackAborted(true);
        }
        else if (_CurrentState.GetName() == STATE_WIN)
        {
            if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
            {
                SoundManager.GetInstance.Play(SoundType.XARIEL_ROAR, false, false);                   // INGAME SFX: BLOCKER ROAR (NEMESIS)
            }
            else
            {
                SoundManager.GetInstance.Play(SoundType.BLOCKER_ROAR, false, false);                   // INGAME SFX: BLOCKER ROAR
            }

            NoAttack();
            NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.DemonFury);
            BaseAction.PlayAnim(_GameObject, node, false);
            // A win also destroys any active rift object.
            if (GameInterface.ActiveRift != null)
            {
                GameObject.Destroy(GameInterface.ActiveRift.gameObject);
            }
        }
        if (_CurrentState.GetParms() == null)
        {
            _CurrentState.SetParms(new ActionStateParms());
        }
    }

    /// <summary>
    /// Checks a skip into an attack clip against each OnParryStart event: when the skip lands past
    /// that event's time, it is pulled back one frame from the original value. Example: a 0.5
    /// second skip with OnParryStart at frame 10 (0.4167 s) gives 0.4583 s, while a 0.3 second skip
    /// is returned unchanged.
    /// </summary>
    public float CheckSoWeDontSkipToMuchOfAnimation(float aTimeToSkip, AnimNode attackNode)
    {
        float returnValue = aTimeToSkip;

        for (int i = 0; i < attackNode.KeyFrameEvents.Count; i++)
        {
            if (attackNode.KeyFrameEvents[i].ComandAndValue.Count > 1 && attackNode.KeyFrameEvents[i].ComandAndValue[1].Contains("OnParryStart"))
            {
                float parryStartInSecondes = 0.041666668f * attackNode.KeyFrameEvents[i].Frame;
                if (returnValue > parryStartInSecondes)
                {
                    returnValue = aTimeToSkip - 0.041666668f;
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Cross-fades the current opponent into the aggressive idle over 0.3 seconds and runs a
    /// coroutine on the AnimEventDispatcher component that advances after the given frames; 6
    /// frames wait 0.25 seconds.
    /// </summary>
    public void DoIdleForFrames(int amountOfFrames)
    {
        NodeSys.AnimNode idleNode = CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
        CombatAction.GetInstance()._CurOpponent.lzAnim.CrossFade(idleNode.AttackClip.itemName, idleNode.KeyFrameEvents, 0.3f);

        float waitTime = amountOfFrames * 0.041666668f;
        _GameObject.transform.GetComponent<AnimEventDispatcher>().StartCoroutine(WaitAndSetNewState(waitTime));
    }

    /// <summary>
    /// After the wait it advances only if the idle clip is still playing, so a clip that replaced
    /// the idle meanwhile keeps control; it acts on CombatAction's current opponent, not
    /// necessarily this instance.
    /// </summary>
    IEnumerator WaitAndSetNewState(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        NodeSys.AnimNode idleNode = (CombatAction.GetInstance()._CurOpponent as BlockerOpponent).CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
        if ((CombatAction.GetInstance()._CurOpponent as BlockerOpponent).lzAnim.IsPlaying(idleNode.AttackClip.itemName))
        {
            CombatAction.GetInstance()._CurOpponent.SetNextState();
        }
    }

    /// <summary>
    /// Returns the first transition whose To matches the clip name, or null when none does; the
    /// parry branch logs a warning for null.
    /// </summary>
    public Transition GetTranstition(List<Transition> someTransitions, string aToAnimation)
    {
        for (int i = 0; i < someTransitions.Count; i++)
        {
            if (someTransitions[i].To == aToAnimation)
            {
                return someTransitions[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Tutorial mode that queues stun states for each node and keeps the enemy stunned after the
    /// stun ends; it also disables Update's concussion-end shortcut.
    /// </summary>
    public bool StunAfterParry = false;
    /// <summary>
    /// Runs when an attack finishes, and does nothing when there is no current attack or the hero
    /// is playing a take-hit clip; otherwise it records the clip, arms the idle pause for a
    /// negative finish gap and, on the ground, drops the queued parry.
    /// </summary>
    public override void OnAttackDone(GameObject aOpponent = null)
    {
        if (_CurrentAttack == null) return;

        if (!CombatAction.GetInstance().heroLazyAnim.IsPlaying("takeHitRight") && !CombatAction.GetInstance().heroLazyAnim.IsPlaying("takeHitLeft"))
        {
            if (GetCurrentEvent() != null && GetCurrentEvent().GetAnimNode() != null)
            {
                LastAttackThatHitPlayer = GetCurrentEvent().GetAnimNode().AttackClip.itemName;
            }

            //Set flag for dowing idle 
            if (FrameBetweenFinishedAttacksGlobal < 0)
            {
                _DoIdleAfterHitAttack = true;
            }

            // While flying the queued parry is kept, so the flight sequence keeps going.
            if (!CombatAction.GetInstance().IsFlying())
            {
                RemoveParryAttackIfExistsAndDoNormalAttack();
            }
        }
    }

    /// <summary>
    /// On the ground and without a barrier, knocks the enemy into ConcussionStart and wipes both
    /// queues and the parry values, so the AI starts a new sequence afterwards.
    /// </summary>
    public void HealthPotionKickback()
    {
        if (!CombatAction.GetInstance().IsFlying() && !isBarrierAcitve)
        {
            NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.ConcussionStart);
            BaseAction.PlayAnim(_GameObject, node, false);
            CombatAction.GetInstance().ResetParryValues();
            _EventStack.Clear();
            ClearStates();
        }
    }

    /// <summary>
    /// Drops a parry at the top of the stack; if exactly one entry is left after that, it is
    /// dropped too, leaving the stack empty for ProcessAI to refill.
    /// </summary>
    public void RemoveParryAttackIfExistsAndDoNormalAttack()
    {
        if (_EventStack.Peek() == null) { return; }
        if (_EventStack.Peek().GetName().Contains("Parry"))
        {
            _EventStack.Pop();
        }

        if (_EventStack.GetList().Length == 1)
        {
            _EventStack.Pop();
        }
    }

    void UpdateCurrentState()
    {
        if (_CurrentState ==  null) return;
    }

    /// <summary>
    /// Per-frame driver: animation is frozen during pause, then a series of clip-time checks
    /// request the next state by setting _NextState or calling SetNextState. The block in the
    /// middle consumes _NextState through ProcessNextEvent, so checks placed after it take effect
    /// on the following frame.
    /// </summary>
    public override void Update()
    {
        if (_GameObject == null) { return; }

        // Disabling the animation component freezes clips while paused; it is re-enabled on the
        // first frame after the pause.
        if (TimeHandler.GetInstance().isPause)
        {
            lazyAnimation.enabled = false;
            return;
        }
        else if (!lazyAnimation.enabled)
        {
            lazyAnimation.enabled = true;
        }

        if (demonWrathTimer != -1.0f)
        {
            demonWrathTimer += TimeHandler.GetInstance().DeltaTime;
            if (demonWrathTimer > 3.0f)
            {
                enemyController.DemonWrath(false);
                demonWrathTimer = -1.0f;
                CombatAction.GetInstance().UpdateSpeeds();
            }
        }

        // Tutorial stun pacing: a queued StunEnd starts within the last 1.9583334 seconds of the
        // current parry clip, and a queued Stun starts within the last 0.8333334 seconds of the
        // big hit clip.
        if (enemyController.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial && StunAfterParry)
        {
            if (_EventStack.Peek() != null && _EventStack.Peek().GetAnimNode() != null)
            {
                if (_EventStack.Peek().GetName() == "StunEnd" && lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].time > lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length - 1.9583334f)
                {
                    SetNextState();
                    BlendIntoNextAttack = true;
                }

                if (_EventStack.Peek().GetName() == "Stun" && lazyAnimation["EWT_big_hit_v019"].time > lazyAnimation["EWT_big_hit_v019"].length - 0.8333334f)
                {
                    SetNextState();
                    BlendIntoNextAttack = true;
                }
            }
        }

        // Difficulty rises along the curve, whose 0 to 1 range spans 10 seconds (at 5 seconds the
        // curve is read at 0.5), until Difficulty reaches 1; speeds and frame timings are
        // refreshed every frame while the phase is on.
        if (Tutorial_NemesisSpeedUpPhase)
        {
            if (GameHandler.GetInstance.Difficulty < 1)
            {
                Tutorial_NemesisSpeedRunningTime += Time.deltaTime;
                GameHandler.GetInstance.Difficulty = Tutorial_NemesisSpeedCurve.Evaluate(Tutorial_NemesisSpeedRunningTime / 10.0f);
            }
            CombatAction.GetInstance().UpdateSpeeds();
            UpdateFramesBetweenAttackAndSpeed();
        }

        if (_CurrentState != null && _CurrentState.GetName() == STATE_ROAR)
        {
            // Leaves the roar once the fury clip is within its last 0.125 seconds.
            if (lazyAnimation["fury"] != null && lazyAnimation["fury"].time > lazyAnimation["fury"].length - 0.125f)
            {
                SetNextState();
            }
        }

        //Check if parry anim is done playing so i can go into combat idle if player hasnt attacked in a while.
        if (_CurrentState != null && _CurrentState.GetAnimNode() != null && _CurrentState.GetName() == "Parry")
        {
            // Leaves a parry within its last 0.25 seconds, unless the aggressive idle is already
            // playing or the node asks to go into idle.
            if (lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].time > lazyAnimation[_CurrentState.GetAnimNode().ParryClip.itemName].length - 0.25f)
            {
                NodeSys.AnimNode animNode = CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
                if (!lzAnim.IsPlaying(animNode.AttackClip.itemName) && !_CurrentState.GetAnimNode().ShouldGoIntoIdle())
                {
                    SetNextState();
                    BlendIntoNextAttack = true;
                }
            }
        }

        NodeSys.AnimNode stunEndNode = GetNodeFromType(BaseAction.ActionType.ConcussionEnd);
        string animName = stunEndNode.AttackClip.itemName;

        // Concussion-end shortcut, skipped when stuns follow parries or come from the barrier:
        // within the clip's last 0.79 seconds a dead enemy gets a Die state, otherwise queued
        // states are discarded before SetNextState.
        if (!StunAfterParry && !StunCommingFromHealthBarrier && lazyAnimation.IsPlaying(animName) && lazyAnimation[animName].time > lazyAnimation[animName].length - 0.791666650772095f)
        {
            if (CombatAction.GetInstance().EnemyControllerScript.IsDead)
            {
                BlendIntoNextAttack = true;
                CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(STATE_DIE, true));
            }
            else
            {
                ClearStates();
                SetNextState();
                BlendIntoNextAttack = true;
            }
        }

        NodeSys.AnimNode wrathNodeToShortStun = GetNodeFromType(BaseAction.ActionType.DemonFury);
        string nodeName = wrathNodeToShortStun.AttackClip.itemName;

        // After 90% of the fury clip the queues are discarded and the next state is requested,
        // unless the next entry plays a fireball clip.
        if (lazyAnimation.IsPlaying(nodeName) && lazyAnimation[nodeName].time > lazyAnimation[nodeName].length * 0.9f)
        {
            if (_EventStack.Peek() != null && _EventStack.Peek().GetAnimNode() != null && !_EventStack.Peek().GetAnimNode().AttackClip.itemName.Contains("fireball"))
            {
                ClearStates();
                SetNextState();
                BlendIntoNextAttack = true;
            }
        }

        // A blinded clip that has run past its length ends the fireball stun.
        if(lzAnim.LastPlayedAnimation.Contains("blinded") && lzAnim[lzAnim.LastPlayedAnimation].time > lzAnim[lzAnim.LastPlayedAnimation].length)
        {
            _NextState = true;
        }

        string parryAnimName = string.Empty;
        if (_CurrentState != null && _CurrentState.GetAnimNode() != null)
        {
            parryAnimName = _CurrentState.GetAnimNode().ParryClip.itemName;
        }
        // Ends an attack clip early while its parry clip is not playing: the finish time is the
        // clip length minus FrameBetweenFinishedAttacksGlobal frames, but never earlier than one
        // frame after the OnHit keyframe.
        if (lazyAnimation.IsPlaying(parryAnimName) == false && GetCurrentEvent() != null && GetCurrentEvent().GetAnimNode() != null)
        {

            AnimationState _animationstateAttack = lazyAnimation[GetCurrentEvent().GetAnimNode().AttackClip.itemName];
            if (GetCurrentEvent().GetAnimNode().name.Contains("Flying") == false && _animationstateAttack != null)
            {
                //Translation of a frame amount into a time
                float animationEndTimeCalculated = _animationstateAttack.length - 0.041666668f * FrameBetweenFinishedAttacksGlobal;
                int frameForOnHit = GetOnHitKeyFrame(GetCurrentEvent().GetAnimNode());
                //Stop the animation from self destructing on crappy times
                if (animationEndTimeCalculated < frameForOnHit * 0.041666668f)
                {
                    // Example: a 2.0 second clip with a gap of 12 frames gives 1.5 s; with OnHit
                    // at frame 40 (1.6667 s) the end moves to 1.7083 s, and a negative gap pushes
                    // the end past the clip length.
                    animationEndTimeCalculated = (frameForOnHit * 0.041666668f) + 0.041666668f;
                }

                if (_animationstateAttack.time > animationEndTimeCalculated)
                {
                    _NextState = true;
                    BlendIntoNextAttack = true;
                }
            }
        }

        // Transitions when no clip is playing or a check above requested it.
        if (!lazyAnimation.isPlaying || _NextState)
        {

            if (Tutorial_TriggerNormalCombatAfterFinishingBlow)
            {
                CombatAction.GetInstance().EnemyControllerScript.StartAttackSequence(Data.CombatManager.DirectionEnum.Any, false);
                Tutorial_TriggerNormalCombatAfterFinishingBlow = false;
            }

            // A negative finish gap becomes an idle pause (-6 frames idle for 0.25 s), and the
            // coroutine advances afterwards, so ProcessNextEvent is skipped this frame.
            if (_DoIdleAfterHitAttack)
            {
                DoIdleForFrames(-FrameBetweenFinishedAttacksGlobal);
                _DoIdleAfterHitAttack = false;
                _NextState = false;
                return;
            }
            _NextState = false;
            ProcessNextEvent();
        }

        // Outside the tutorial, a last-played clip past its length requests the next state for the
        // next frame.
        if(enemyController.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial && lazyAnimation[lazyAnimation.LastPlayedAnimation] != null && lazyAnimation[lazyAnimation.LastPlayedAnimation].time > lazyAnimation[lazyAnimation.LastPlayedAnimation].length)
        {
            _NextState = true;
        }

        UpdateCurrentState();

        // The combat idle clip is left after 2 seconds.
        if (_lzAnim["combatidle_v034"] != null && _lzAnim["combatidle_v034"].time > 2.0f)
        {
            _NextState = true;
        }

        // Airborne damage: the first 0.20833334 seconds play at 0.3 speed; after that the clip
        // runs at full speed, and one fireball hit of 1 damage is built into the hero's NextHit
        // and applied through DoDamage.
        if (_lzAnim.IsPlaying("take_damage_airborne_v001"))
        {
            if (_lzAnim["take_damage_airborne_v001"].time < 0.20833334f)
            {
                _lzAnim["take_damage_airborne_v001"].speed = 0.3f;
                _tempShouldPlayHit = true;
            }
            else
            {
                _lzAnim["take_damage_airborne_v001"].speed = 1.0f;
                if (_tempShouldPlayHit)
                {
                    CombatAction.GetInstance()._Hero.NextHit = new Data.CombatManager.Hit();
                    CombatAction.GetInstance()._Hero.NextHit.damage = 1.0f;
                    CombatAction.GetInstance()._Hero.NextHit.specialHitType = Data.CombatManager.Hit.SpecialHit.NemesisFireballAttack;
                    CombatAction.GetInstance()._Hero.NextHit.direction = Data.CombatManager.DirectionEnum.Any;
                    CombatAction.GetInstance()._Hero.NextHit.killingBlow = false;
                    DoDamage();
                    _tempShouldPlayHit = false;
                }
            }
        }
    }

    /// <summary>
    /// Idle updates do nothing beyond the death guard.
    /// </summary>
    public override void IdleUpdate()
    {
        if (_CurrentState != null && _CurrentState.GetName() == STATE_DIE)
        {
            return;
        }
    }

    /// <summary>
    /// Empties both the sequence list and the state stack, so the next ProcessAI call rebuilds from
    /// the level list.
    /// </summary>
    public void ClearStates()
    {
        _SeqList.Clear();
        _EventStack.Clear();
    }

    /// <summary>
    /// Frame of the OnParryEnd event of the current attack's node, or 0 when there is no current
    /// attack.
    /// </summary>
    public override float GetCurrentAttackParryFrame()
    {
        float parryFrame = 0;
        if (GetCurrentAttack() != null)
        {
            AnimNode node = _CurrentAttack.AnimNode;
            parryFrame = node.GetEventCall("OnParryEnd");
            return parryFrame;
        }
        return parryFrame;
    }

    /// <summary>
    /// Clip name of the current attack, or undefined when there is none.
    /// </summary>
    public string GetAnimationName()
    {
        if (GetCurrentAttack() != null)
        {
            AnimNode node = _CurrentAttack.AnimNode;
            return node.AttackClip.itemName;
        }
        return "undefined";
    }

    /// <summary>
    /// Frame of the first OnHit keyframe event, or 0 when none exists; only events with at least
    /// two command entries are checked.
    /// </summary>
    public int GetOnHitKeyFrame(AnimNode aAttackNode)
    {
        for (int i = 0; i < aAttackNode.KeyFrameEvents.Count; i++)
        {
            if (aAttackNode.KeyFrameEvents[i].ComandAndValue.Count > 1 && aAttackNode.KeyFrameEvents[i].ComandAndValue[1].Contains("OnHit"))
            {
                return aAttackNode.KeyFrameEvents[i].Frame;
            }
        }
        return 0;
    }

    /// <summary>
    /// Moves the current attack clip to aTimeToSkip seconds before its OnParryEnd frame; for
    /// example, frame 30 is 1.25 s and a skip of 0.5 gives 0.75 s. If the clip is already at or
    /// past that point, it is left alone and false is returned.
    /// </summary>
    public override bool SetToAttackParryFrameMinusTime(float aTimeToSkip)
    {
        float frame = GetCurrentAttackParryFrame();
        string animationName = GetAnimationName();
        float timeToGoToInAnimation = (frame * 0.041666668f) - aTimeToSkip;

        if (lazyAnimation[animationName].time >= timeToGoToInAnimation)
        {
            return false;
        }

        lazyAnimation[animationName].time = timeToGoToInAnimation;
        return true;
    }

    /// <summary>
    /// Elapsed clip time scaled by the stored attack speed, so 0.6 seconds at speed 1.5 gives 0.9;
    /// returns 0 when there is no current attack.
    /// </summary>
    public override float GetCurrentAttackTotalTime()
    {
        float parryFrame = 0;
        if (GetCurrentAttack() != null)
        {
            AnimNode node = _CurrentAttack.AnimNode;
            return lazyAnimation[node.AttackClip.itemName].time * Data.CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed");
        }
        return parryFrame;
    }

    /// <summary>
    /// True while the current state is an attack or a parry.
    /// </summary>
    public override bool GetIsSpecialAttackAttacking()
    {
        if (_CurrentState != null)
        {
            if (_CurrentState.GetName() == STATE_PARRY || _CurrentState.GetName() == STATE_ATTACK)
            {
                return true;
            }
        }
        return false;
    }

    public NodeSys.AnimNode GetNodeFromType(BaseAction.ActionType aType)
    {
        return CombatSequenceNodePack.GetNodeForBaseAction(aType);
    }

    public NodeSys.AnimNode GetNodeFromName(string aName)
    {
        return CombatSequenceNodePack.GetNodeFromName(aName);
    }

    /// <summary>
    /// Applies one playback speed to every base attack clip the animation component holds, and
    /// skips clips it lacks.
    /// </summary>
    public void UpdateSpeedOnAnimations(float aSpeed)
    {
        List<AnimNode> nodes = CombatSequenceNodePack.GetBaseAttackNodes();

        for (int i = 0; i < nodes.Count; i++)
        {
            if (lzAnim[nodes[i].AttackClip.itemName] != null)
            {
                lzAnim[nodes[i].AttackClip.itemName].speed = aSpeed;
            }
        }
    }

    /// <summary>
    /// True only when the cached controller has an enemy with life at or below 0; false while the
    /// cache is still empty.
    /// </summary>
    public bool CheckIfEnemyContainsDeathState()
    {
        if (_enemyController != null && _enemyController.enemy != null && _enemyController.enemy.currentLife <= 0.0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Death clip and sound, without the state changes made by the Die branch of ProcessNextEvent.
    /// </summary>
    public void PlayDeathAnimation()
    {
        NodeSys.AnimNode node = GetNodeFromType(BaseAction.ActionType.Death);
        BaseAction.PlayAnim(_GameObject, node, false, 0.3f);

        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
        {
            SoundManager.GetInstance.Play(SoundType.XARIEL_DIE, false, false);                   // INGAME SFX: BLOCKER DIE
        }
        else
        {
            SoundManager.GetInstance.Play(SoundType.BLOCKER_DIE, false, false);                   // INGAME SFX: BLOCKER DIE
        }
    }

    /// <summary>
    /// Requests the 0.3 second blend for the next attack state.
    /// </summary>
    public void BlendIntoNextAnimation()
    {
        BlendIntoNextAttack = true;
    }
}
