// Stand-in for the Unity engine's LayerMask (UnityEngine): a 32-bit mask of layers, made from an int,
// and the project's table of layer names.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public struct LayerMask
	{
		private static readonly string[] s_Names = CreateNames();

		[JsonProperty("value")]
		private int m_Mask;

		public int value
		{
			get => m_Mask;
			set => m_Mask = value;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		// -1 for a name no layer has.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			for (int i = 0; i < s_Names.Length; i++)
			{
				if (s_Names[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		// Unity's built-in layers 0..5; the project's own layers from 8 on are a guess that keeps the
		// numbers src/ uses as literals apart (14..17 are the terrain view layers, 18 the probe layer).
		private static string[] CreateNames()
		{
			string[] names = new string[32];
			Dictionary<int, string> table = new Dictionary<int, string>
			{
				{ 0, "Default" },
				{ 1, "TransparentFX" },
				{ 2, "Ignore Raycast" },
				{ 4, "Water" },
				{ 5, "UI" },
				{ 10, "Player" },
				{ 11, "ShadowKastor" },
				{ 12, "LODCreator" },
				{ 13, "LODCreatorNoRender" },
				{ 14, "CloseView (T4M)" },
				{ 15, "Normal (T4M)" },
				{ 16, "FarView (T4M)" },
				{ 17, "Background (T4M)" },
				{ 19, "TM4Obj (T4M)" },
				{ 20, "ZoneTrigger" },
				{ 21, "3DGUIBack" },
			};
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = table.TryGetValue(i, out string name) ? name : "";
			}
			return names;
		}
	}
}
