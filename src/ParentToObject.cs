/*
 * Each frame, including in edit mode, snaps this object's position, and optionally its rotation,
 * onto a transform found by name.
 */
using UnityEngine;
using Seltalio;

[ExecuteInEditMode]
public class ParentToObject : MonoBehaviour {

	private Transform _target = null;
	private Transform target {
		get {
			if (_target == null && nem != null) {
				_target = nem.transform;
			}

			return _target;
		}
	}
	
	public string targetName = "nemesis_lf_wristWeight_jnt";
	
	private GameObject _nem = null;
	GameObject nem {
		get {
			if (_nem == null) {
				// Until a match is cached, the name search runs only during cinematics or outside
				// play mode; at other times nem is null and Update leaves this object where it is.
				if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || !Application.isPlaying) {
					_nem = GameObject.Find(targetName);
				}
			}

			return _nem;
		}
	}

	public bool followRotation = false;
	
	void Update()  {
		if (target != null) {
			transform.position = new Vector3(target.position.x, target.position.y, target.position.z);
			
			if (followRotation) {
				transform.rotation = new Quaternion(target.rotation.x, target.rotation.y, target.rotation.z, target.rotation.w);
			}
		}
	}
}
