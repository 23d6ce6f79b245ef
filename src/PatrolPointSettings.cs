/*
 * Serializable patrol setup bundling a path, idle and walk actions, loop mode, speed, and a point
 * list that starts with one root point.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PatrolPointSettings
{
    public PatrolPath path;
    public BaseAction.ActionType IdleAction = BaseAction.ActionType.IdleAnim;
    public BaseAction.ActionType WalkAction = BaseAction.ActionType.DemonWalk1;
    public PatrolPointAI.LoopType loop = PatrolPointAI.LoopType.ONCE;
    public float speed = 2.0f;
    [HideInInspector]
    public List<PatrolPoint> patrolPoints = new List<PatrolPoint>() { new PatrolPoint() { isRoot = true } };
}
