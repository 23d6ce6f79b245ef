/*
 * Tags an object as a light or fog effect with a material, and Unity keeps a MeshRenderer and
 * MeshFilter attached.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
public class FxObject : MonoBehaviour
{
	public enum FxType
	{
		LIGHT = 8,
		FOG = 12
	}

	public FxObject.FxType type = FxObject.FxType.LIGHT;

	public Material material;

	private MeshFilter _meshFilter;
}
