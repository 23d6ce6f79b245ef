/*
 * Every frame, calls Update on the InsideTile of each inactive direct child, which Unity does not
 * update itself.
 */
using UnityEngine;

public class InsideDisablingScript : MonoBehaviour
{
	private Transform _transform;
	
	void Start ()
    {
		_transform = transform;        
	}

	void Update ()
    {
		for(int i = 0; i < _transform.childCount; i++)
		{
			if(!_transform.GetChild(i).gameObject.activeSelf)
			{
				_transform.GetChild(i).GetComponent<InsideTile>().Update();
			}
		}
	}
}
