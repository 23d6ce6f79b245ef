/*
 * Holds references to armor, sword and helmet skinned mesh renderers.
 */
using UnityEngine;

public class AngelModelSetup : MonoBehaviour
{
	public SkinnedMeshRenderer armor;
	public SkinnedMeshRenderer sword;
	public SkinnedMeshRenderer helmet;
}
