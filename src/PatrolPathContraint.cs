/*
 * Steers a walker along a PatrolPath toward a chosen point index, one neighbouring point at a
 * time. ForwardHeading stores the target, runs UpdateOnce and returns a unit direction. UpdateOnce
 * picks the closest point as the start if none is held, then picks the next point one step
 * backward or forward, wrapping at the ends only on a closed path. DestinationReachedSquared
 * clears both points on arrival, so the next UpdateOnce starts again from the point just reached.
 * It fires that point's triggers and reports whether the walker has reached the target.
 */
using Seltalio.data;
using DorteVan;
using UnityEngine;
using System;
using System.Xml.Schema;

public class PatrolPathContraint: MonoBehaviour
{
    public PatrolPath path;

    private PatrolPoint _currentPoint;
    private PatrolPoint _nextPoint;
    /// <summary>
    /// Index of the point being headed for; -1 means no target, which makes UpdateOnce do nothing
    /// and DestinationReachedSquared report true.
    /// </summary>
    private int _targetPoint = -1;
    /// <summary>
    /// Index of the last point whose triggers fired, so arriving at the same point twice in a row
    /// fires them only once.
    /// </summary>
    int currentNode = -1;

    /// <summary>
    /// Unit direction toward _nextPoint; it keeps its last value when there is no next point and
    /// starts as Vector3.up.
    /// </summary>
    private Vector3 _heading = Vector3.up;

    public Vector3 ForwardHeading(Vector3 position, int targetPoint)
    {
        // Out-of-range indices are ignored and the previous target is kept.
        if (targetPoint > -1 && targetPoint < path.patrolPoints.Count)
            _targetPoint = targetPoint;

        UpdateOnce(position);
        return _heading;
    }
    public Vector3 GetTarget(Vector3 currentPosition)
    {
        if (_nextPoint != null)
        {
            return _nextPoint.position;
        }

        return currentPosition;
    }
    public bool DestinationReached(Vector3 position, float range)
    {
        // Squares the range so it can be compared with a squared distance without a square root; a
        // range of 2 becomes 4.
        var r2 = range * range;
        return DestinationReachedSquared(position, r2);
    }

    public bool DestinationReachedSquared(Vector3 position, float range)
    {
        if (_targetPoint == -1 || _nextPoint == null)
        {
            return true;
        }

        var dist = (position-_nextPoint.position).sqrMagnitude;
        if (dist < range)
        {
            // This local shadows the field; the field records the last point whose triggers ran.
            var currentNode = path.patrolPoints.IndexOf(_nextPoint);

            if (currentNode > -1 && this.currentNode != currentNode)
            {
                this.currentNode = currentNode;
                ExecuteTriggersOnPath(currentNode);
            }

            // Clearing both points makes the next UpdateOnce choose the closest point, the one
            // just reached, as its start and step on from there.
            _currentPoint = null;
            _nextPoint = null;
            return currentNode == _targetPoint;
        }
        return false;
    }

    public void MoveToPoint(int newPoint)
    {
        // Only the upper bound is checked; when newPoint is the last index, the current point is
        // set and _nextPoint keeps its old value.
        if(path.patrolPoints.Count > newPoint )
            _currentPoint = path.patrolPoints[newPoint];
        if (path.patrolPoints.Count > newPoint+1 )
            _nextPoint = path.patrolPoints[newPoint+1];
    }

    private void ExecuteTriggersOnPath(int patrolPointIndex)
    {
        Trigger2[] onPointTriggers = path.patrolPoints[patrolPointIndex].onPointReachedTriggers;

        if (onPointTriggers == null || onPointTriggers.Length <= 0) 
            return;

        for (int i = 0; i < onPointTriggers.Length; ++i)
        {
            if (onPointTriggers[i] != null)
            {
                onPointTriggers[i].ExecuteTrigger();
            }
        }
    }

    void UpdateOnce(Vector3 position)
    {
        if (path == null || path.patrolPoints.Count == 0)
            return;

        if (_targetPoint > -1)
        {
            if (_currentPoint == null)
            {
                // Find point to start from since we don't have one yet.
                var startPointIndex = PatrolPath.ClosestPoint(position, path.patrolPoints);


                if (startPointIndex > -1)
                {
                    _currentPoint = path.patrolPoints[startPointIndex];
                }
            }

            if (_nextPoint == null && _currentPoint != null)
            {
                var currentIndex = path.patrolPoints.IndexOf(_currentPoint);
                // With five points, current 3 and target 1, the walker steps to 2; with current 3
                // and target 3 or higher, it steps to 4. A target equal to the current index takes
                // the forward branch.
                if (_targetPoint < currentIndex)
                {
                    // We are moving backwards, try to call back to previous point
                    if (currentIndex == 0)
                    {
                        // At index 0 a closed path wraps to the last point; an open path sets next
                        // to current, so the walker stays put.
                        if (path.closePath)
                        {
                            currentIndex = path.patrolPoints.Count;
                            _nextPoint = path.patrolPoints[currentIndex - 1];
                        }
                        else
                        {
                            _nextPoint = _currentPoint;
                        }
                    }
                    else
                    {
                        _nextPoint = path.patrolPoints[currentIndex - 1];
                    }
                }
                else
                {
                    // Moving forwards
                    if (currentIndex == path.patrolPoints.Count - 1)
                    {
                        // At the last index a closed path wraps to point 0; an open path keeps the
                        // walker on the current point.
                        if (path.closePath)
                        {
                            currentIndex = -1;
                            _nextPoint = path.patrolPoints[currentIndex + 1];
                        }
                        else
                        {
                            _nextPoint = _currentPoint;
                        }
                    }
                    else
                    {
                        _nextPoint = path.patrolPoints[currentIndex + 1];
                    }
                }
            }

            if (_nextPoint != null)
            {
                _heading = (_nextPoint.position - position).normalized;
            }
        }
    }
}
