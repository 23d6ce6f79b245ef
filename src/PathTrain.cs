/*
 * Moves this object along a PatrolPath at speed units per second through a PatrolPathContraint. On
 * arrival it snaps to the end point, calls completedCallback once, and destroys itself.
 */
using UnityEngine;

public class PathTrain : MonoBehaviour
{
	public float speed = 2f;

	public PatrolPath path;
	private PatrolPathContraint _pathContraint;
	
	public int targetPoint
	{
		get;
		set;
	}
	
	public System.Action completedCallback;
	
	
	// Use this for initialization
	void Start ()
	{
		// SkipToNode may have created the constraint before Start runs.
		if (_pathContraint == null)
		{
			_pathContraint = gameObject.AddComponent<PatrolPathContraint>();
		}
		_pathContraint.path = path;

	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos = _pathContraint.GetTarget(transform.position);
		Vector3 dir = _pathContraint.ForwardHeading(transform.position, targetPoint);
		
		// Arrival counts when no heading remains or the end lies within this frame's step; for
		// example, speed 2 at 60 fps gives a step of about 0.033 units.
		if ((dir == Vector3.zero) || _pathContraint.DestinationReached(transform.position, (dir * speed * Time.deltaTime).magnitude))
		{
			transform.position = pos;
			
			if (completedCallback != null)
			{
				completedCallback();
			}
			// Cleared so the callback cannot run twice before the destruction takes effect.
			completedCallback = null;
			Destroy(gameObject);
		}
		
		transform.position += dir * speed * Time.deltaTime;
	}

	public void SkipToNode(int nodeId)
	{
		if (_pathContraint == null)
		{
			_pathContraint = gameObject.AddComponent<PatrolPathContraint>();
			_pathContraint.path = path;
		}

		if (_pathContraint != null)
		{
			_pathContraint.MoveToPoint(nodeId);
			// Teleports to the point after the constraint has been moved to it.
			transform.position = _pathContraint.path.patrolPoints[nodeId].position;
		}
	}
}
