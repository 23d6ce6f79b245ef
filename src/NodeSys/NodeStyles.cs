/*
 * Supplies the GUI styles the node panels use; each property returns GUIStyle.none.
 */
using UnityEngine;

namespace NodeSys
{
	public static class NodeStyles
	{
		static public GUIStyle toolbar{ get{  return GUIStyle.none;} }
		static public GUIStyle miniLabel{ get{  return GUIStyle.none;} }
		
		static public GUIStyle miniButtonMid{ get{  return GUIStyle.none;} }
	}
}
