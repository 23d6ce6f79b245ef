using UnityEngine;
using System.Linq;

public class PolyPri : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Lists active mesh filters in ascending vertex count, so the heaviest meshes print last.
		MeshFilter[] _ray = (MeshFilter[])GameObject.FindObjectsOfType(typeof(MeshFilter));			
		System.Collections.Generic.List<MeshFilter> _myray = new System.Collections.Generic.List<MeshFilter>();
		for(int i=0;i<_ray.Length;i++)
		{
			_myray.Add(_ray[i]);
		}
		// Reading mesh rather than sharedMesh gives each filter its own mesh instance.
		var t = from element in _myray orderby element.mesh.vertexCount select element;
		
		foreach(MeshFilter m in t)
		{
			print (m.gameObject.name + " " +m.mesh.vertexCount);
		}
	}
}
