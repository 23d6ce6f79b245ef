/*
 * At start, logs the name and vertex count of every MeshFilter in the scene, sorted from fewest to
 * most vertices.
 */
using UnityEngine;
using System.Linq;

public class PolyPri : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		MeshFilter[] meshFilters = (MeshFilter[])GameObject.FindObjectsOfType(typeof(MeshFilter));			
		System.Collections.Generic.List<MeshFilter> meshFilterList = new System.Collections.Generic.List<MeshFilter>();
		for(int i=0;i<meshFilters.Length;i++)
		{
			meshFilterList.Add(meshFilters[i]);
		}
		// orderby sorts ascending by vertex count, and filters with equal counts keep their found
		// order.
		var sortedFilters = from element in meshFilterList orderby element.mesh.vertexCount select element;
		
		foreach(MeshFilter meshFilter in sortedFilters)
		{
			print (meshFilter.gameObject.name + " " +meshFilter.mesh.vertexCount);
		}
	}
}
