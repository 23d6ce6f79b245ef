// Stand-in for the Unity engine's LayerMask (UnityEngine): a 32-bit mask of layers, converting to and
// from int, and the project's table of layer names (settable through SetLayerName).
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

		public static implicit operator int(LayerMask mask) => mask.m_Mask;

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

		// "" for an unnamed layer or an index outside 0..31.
		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < s_Names.Length ? s_Names[layer] ?? "" : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
			{
				throw new ArgumentNullException(nameof(layerNames));
			}
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}

		// Names a layer (0..31) of the stand-in's table, as the project's tag-and-layer settings would.
		public static void SetLayerName(int layer, string layerName)
		{
			if (layer < 0 || layer >= s_Names.Length)
			{
				throw new ArgumentOutOfRangeException(nameof(layer));
			}
			s_Names[layer] = layerName ?? "";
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
