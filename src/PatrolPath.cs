/*
 * Holds an ordered list of patrol points, optionally closed into a loop, with helpers that find a
 * path by GameObject name and the point nearest a position. It runs in edit mode so the path can
 * be drawn as lines and spheres in the scene view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Patrol path.
/// </summary>
[ExecuteInEditMode]
public class PatrolPath : MonoBehaviour
{
	public bool showGizmos = false;
	public bool closePath = false;
	public int version;
	
	public List<PatrolPoint> patrolPoints = new List<PatrolPoint>();
	
	bool m_Edit;
	List<GameObject> m_Handles = new List<GameObject>(0);
	
	public static PatrolPath FindInScene(string name)
	{
		// Returns the first match in the array FindObjectsOfType gives, or null.
		PatrolPath[] patrolPaths = FindObjectsOfType(typeof(PatrolPath)) as PatrolPath[];
		for (int i = 0; i < patrolPaths.Length; i++)
		{
			if (patrolPaths[i].name == name)
			{
				return patrolPaths[i];
			}
		}
		
		return null;
	}
	
	public static int ClosestPoint(Vector3 position, List<PatrolPoint> pPoints)
	{
		// An empty list yields 0, the same result as a match on the first point; ties keep the
		// lower index.
		if (pPoints.Count < 1)
			return 0;
		
		float closestSqrDistance = Mathf.Infinity;
		int closestIndex = 0;
		for (int i = 0; i < pPoints.Count; i++)
		{
			float sqrDistance = (pPoints[i].position - position).sqrMagnitude;
			if (sqrDistance < closestSqrDistance)
			{
				closestSqrDistance = sqrDistance;
				closestIndex = i;
			}
		}
		return closestIndex;
	}

	void DrawGizmos (Color color)
	{		
		if (patrolPoints == null)
			return;
		
		Gizmos.color = color;
		
		// With fewer than two points nothing is drawn, not even the spheres.
		if (patrolPoints.Count <= 1)
			return;
		
		int i = 1;
		for( ; i < patrolPoints.Count; i++)
		{
			Gizmos.DrawLine(patrolPoints[i - 1].position, patrolPoints[i].position);
		}
		
		if (closePath)
		{
			// After the loop i equals Count, so i - 1 is the last point.
			Gizmos.DrawLine(patrolPoints[i - 1].position, patrolPoints[0].position);
		}
		
		for(i = 0; i < patrolPoints.Count; i++)
		{
			Gizmos.DrawSphere(patrolPoints[i].position, 0.5f);	
		}
	}
	
	[ContextMenu("Edit Points")]
	void EditPoints ()
	{
		m_Edit = true;
	}
	
	[ContextMenu("Add Point")]
	void AddPoint ()
	{
		
	}
	
	void RemoveHandles ()
	{
		for (int i = 0; i < m_Handles.Count; i++)
		{
			// Uses DestroyImmediate because Destroy is not allowed in edit mode.
			DestroyImmediate(m_Handles[i]);
		}
		
		m_Handles.Clear();	
	}
}
