/*
 * Walks an enemy's animated child object between patrol points, pausing at each for that point's
 * PauseHereForSecs. Update drives a two-state cycle. While walking it interpolates the child's
 * position over a time derived from distance and WalkingSpeed; while paused it counts down and
 * then calls PlayAndWalk, which picks the next point through GetNextTargetPoint. Cinematic and
 * combat status from PlayerStatus suspend patrolling and force the idle action, and ExecAnim plays
 * the current action's clip from the EnemyController's combat node pack. Patrolling runs only with
 * more than one point and DoPatrolling set.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatrolPointAI : MonoBehaviour
{
    private EnemyController _EnemyComtroller;
    private bool _paused = false;
    private float _pauseTimer = 0f;

    private Animation _animationPlayer;
    private GameObject _animationPlayerGameObject;
    private Transform _animationPlayerTransform;

    /// <summary>
    /// _currentAnimLastFrame remembers the action ExecAnim last ran with, so a change of action
    /// replays the clip even while the old one is still playing.
    /// </summary>
    private BaseAction.ActionType _currentAnim = BaseAction.ActionType.IdleAnim;
    private BaseAction.ActionType _currentAnimLastFrame = BaseAction.ActionType.IdleAnim;

    #region ExportFields
    public
    BaseAction.ActionType IdleAction = BaseAction.ActionType.IdleAnim;
    public
    BaseAction.ActionType WalkAction = BaseAction.ActionType.DemonWalk1;
    /// <summary>
    /// LOOP wraps back to point 0 after the last point; ONCE stops there and disables the
    /// component.
    /// </summary>
    public
    enum LoopType { LOOP, ONCE }
    public
    LoopType Loop = LoopType.ONCE;

    /// <summary>
    /// Index of the point being walked to; -1 before the first, so the first GetNextTargetPoint
    /// picks point 0.
    /// </summary>
    public
    int targetPatrolPoint = -1;
    public
    List<PatrolPoint> patrolPoints = new List<PatrolPoint>();
    #endregion

    #region AIDriven
    private
    Vector3 startPosition = Vector3.zero;
    public float WalkingSpeed
    { get; set; }

    private
    Vector3 endPosition = Vector3.zero;

    private
    float walkDuration = 1.0f;
    /// <summary>
    /// Starts below zero, so the first Update frames idle and pause with a zero timer, and the
    /// first walk starts on the next frame.
    /// </summary>
    private
    float currentDuration = -1.0f;
    #endregion

    public bool DoPatrolling
    { get; set; }

    public float enemyAnimationWalkSpeed = 1.0f;

    // Use this for initialization
    void Start()
    {
        // Movement and animation act on the first child Animation found; with none the component
        // disables itself.
        _animationPlayer = gameObject.GetComponentInChildren<Animation>();
        if (_animationPlayer == null)
        {
            this.enabled = false;
            return;
        }
        else
        {
            _animationPlayerGameObject = _animationPlayer.gameObject;
            _animationPlayerTransform = _animationPlayer.transform;
        }

        _EnemyComtroller = GetComponent<EnemyController>();
        _currentAnim = BaseAction.ActionType.IdleAnim;
    }

    // Update is called once per frame
    void Update()
    {
        // In a cinematic a living enemy is forced to idle every frame; StopAndIdle(true) replays
        // idle only when the action changes.
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
        {
            if (_EnemyComtroller.IsDead == false)
            {
                StopAndIdle(true);
            }

            return;
        }
        else if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
        {
            // During combat, enemies other than the one CombatAction is using go idle, with the
            // clip refreshed when not paused or when nothing is playing.
            if (_paused == false || (_animationPlayerGameObject.GetComponent<Animation>().isPlaying == false))
            {
                if (CombatAction.GetInstance().EnemyControllerScript != _EnemyComtroller)
                {
                    StopAndIdle();
                    ExecAnim();
                }
            }

            return;
        }
        
        if (TimeHandler.GetInstance().isPause == true)
        {
            return;
        }

        if (patrolPoints.Count > 1)
        {
            if (_animationPlayerGameObject == null)
            {
                this.enabled = false;
                return;
            }

            if (DoPatrolling == false)
            {
                return;
            }
            if (_paused == false)
            {
                // Walking: elapsed time over walkDuration drives the Lerp, and passing
                // walkDuration pauses, loads the target point's pause time and snaps to the end
                // point.
                currentDuration += Time.deltaTime;

                if (currentDuration < 0.0f)
                {
                    StopAndIdle();
                }
                else if (currentDuration > walkDuration)
                {
                    StopAndIdle();
                    if (targetPatrolPoint >= 0)
                    {
                        _pauseTimer = patrolPoints[targetPatrolPoint].PauseHereForSecs;

                        _animationPlayerTransform.position = endPosition;
                    }
                }
                else
                {
                    _animationPlayerTransform.position =
                        Vector3.Lerp(startPosition, endPosition, currentDuration / walkDuration);
                }
            }
            else
            {
                // Paused: when the countdown reaches zero, the walk to the next point begins.
                _pauseTimer -= Time.deltaTime;
                if (_pauseTimer <= 0.0f)
                {
                    PlayAndWalk();
                }
            }

        }
    }

    private void GetNextTargetPoint()
    {
        targetPatrolPoint++;

        if (targetPatrolPoint >= patrolPoints.Count)
        {
            if (Loop == LoopType.LOOP)
            {
                targetPatrolPoint = 0;
            }
            else
            {
                StopAndIdle();
                this.enabled = false;
            }
        }

        // Skipped after a ONCE path ends, since the component was just disabled and the index
        // equals the point count.
        if (this.enabled == true && targetPatrolPoint >= 0 && targetPatrolPoint < patrolPoints.Count)
        {
            //Setup the new movement
            endPosition = patrolPoints[targetPatrolPoint].position;
            Vector3 endLookPosition = endPosition;
            // Flattening the look target keeps the turn to yaw only.
            endLookPosition.y = _animationPlayerTransform.position.y;
            _animationPlayerTransform.LookAt(endLookPosition);
            startPosition = _animationPlayerTransform.position;
            // Duration is distance over speed, so 10 units at WalkingSpeed 2 take 5 seconds;
            // WalkingSpeed must be positive for the walk to finish.
            walkDuration = Vector3.Distance(startPosition, endPosition) / WalkingSpeed;
            currentDuration = 0.0f;

            // _paused is already false here, so this call returns without effect and does not
            // recurse.
            PlayAndWalk();
        }
    }


    private void PlayAndWalk()
    {
        // Acts only from the paused state: it clears the pause, switches to WalkAction, plays it
        // only if that is a change, then picks the next point.
        if (_paused == true)
        {
            _paused = false;

            // Switches to the configured WalkAction.
            bool update = (_currentAnim != WalkAction);
            _currentAnim = WalkAction;
            if (update == true)
            {
                ExecAnim();
            }
            GetNextTargetPoint();
        }

    }

    /// <summary>
    /// Use overrideAnimation to controll the animations independend of combat system.
    /// This might be usefull for scenario situations like a cinematic sequence
    /// </summary>
    /// <param name="overrideAnimation"></param>
    private void StopAndIdle(bool overrideAnimation = false)
    {
        // The override path plays idle at once through LazyAnimationList and BaseAction and does
        // not touch _paused; the normal path only marks the pause and the idle action, leaving
        // playback to a later ExecAnim.
        if (overrideAnimation == true)
        {
            if (_currentAnim != IdleAction)
            {
                _currentAnim = IdleAction;
                NodeSys.AnimNode node = _EnemyComtroller.CombatSequenceNodePack.GetNodeForBaseAction(_currentAnim);
                LazyAnimationList lazyAnimationComponent = this.GetComponent<LazyAnimationList>();
                lazyAnimationComponent.Play(node.AttackClip.itemName, node.KeyFrameEvents);
                BaseAction.PlayAnim(_animationPlayerGameObject, IdleAction);
            }
        }
        else if (_paused == false)
        {
            _paused = true;
            _currentAnim = IdleAction;
        } 
    }

    public void ExecAnim()
    {
        if (_animationPlayerGameObject == null || _EnemyComtroller == null || _EnemyComtroller.CombatSequenceNodePack == null)
        {
            return;
        }
        NodeSys.AnimNode node = _EnemyComtroller.CombatSequenceNodePack.GetNodeForBaseAction(_currentAnim);
        // The clip restarts only if it is not already playing or the action changed since the
        // previous call.
        if ((_animationPlayerGameObject.GetComponent<Animation>().IsPlaying(node.AttackClip.itemName) == false)
            || (_currentAnimLastFrame != _currentAnim))
        {
            BaseAction.PlayAnim(_animationPlayerGameObject, node, false, aBlendTime: 0.3f);

            if (_currentAnim == WalkAction)
            {
                // Walk playback rate scales with movement speed, so WalkingSpeed 2 and
                // enemyAnimationWalkSpeed 0.5 play at 1.0, and the walk clip loops.
                _animationPlayerGameObject.GetComponent<Animation>()[node.AttackClip.itemName]
                    .speed = WalkingSpeed * enemyAnimationWalkSpeed;

                var state = _animationPlayerGameObject.GetComponent<Animation>()[node.AttackClip.itemName];
                state.wrapMode = WrapMode.Loop;
            }
        }

        _currentAnimLastFrame = _currentAnim;
    }


}
