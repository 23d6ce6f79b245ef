using UnityEngine;
using System.Collections.Generic;

public class LigthProbeTileFinding : MonoBehaviour {

	public GameObject _AnchorPoint;
	public float ClosestIndexDebug;
	public Vector3 OffsetDebug;
	public Vector3 lightProbePosDebug;

	private GameObject _Dungeon;
	private Transform _Transform;

	private bool _notInstantiated = true;

	//special adaptive offset to get the correct vector3 value up in the mesh
  public static Vector3 LIGHTPROBE_OFFSET = new Vector3(0.0f, 1.5f, 0.0f);

	private float counter = 0.5f;

	//debug
	private List<Vector3> DungeonPositions = new List<Vector3>();
	private List<Vector3> DungeonWorldSpacePositions = new List<Vector3>();
	private List<Quaternion> DungeonRotation = new List<Quaternion>();

	void Awake (){
	
	}
	
	// Use this for initialization
	void Start () {
		_notInstantiated = true;
		counter = 0.5f;
	}

	/// <summary>
	/// Rotates v about world up by angle degrees; e.g. (1,0,0) by 90 gives (0,0,-1).
	/// </summary>
	public Vector3 RotateY(Vector3 v, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, Vector3.up);
		return q * v;
	}
}
