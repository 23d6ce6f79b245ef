/*
 * Holds the serialized gear settings that GearData reads: the per-type name tables, crafting cost
 * curves, stat coefficients and the critical hit chance.
 */
using System;
using UnityEngine;

namespace Seltalio.data
{
	public class GearDataObject : ScriptableObject
	{
		public int swordHighEndLevel;
		public int armorHighEndLevel;
		public int helmetHighEndLevel;

		public float criticalHitChance = 0.15f;

		public GearData.GearInfo[] swordTable;
		public GearData.GearInfo[] armorTable;
		public GearData.GearInfo[] helmetTable;

		public CraftingGearInfo swordCrafting;
		public CraftingGearInfo helmetCrafting;
		public CraftingGearInfo armorCrafting;

		public GearStatInfo swordInfo;
		public GearStatInfo helmetInfo;
		public GearStatInfo armorInfo;

		public void Save()
		{
		}

		[Serializable] public class CraftingGearInfo
		{
			public CraftingInfo titanite;
			public CraftingInfo blackIron;
			public CraftingInfo dragonScale;
			public CraftingInfo seconds;
		}

		/// <summary>
		/// GearData reads start, exponent and range for swords; start and increase for helmets; and
		/// start, increase, exponent, harshness and cap for armor.
		/// </summary>
		[Serializable] public class GearStatInfo
		{
			public float start;
			public float exponent;
			public float range;
			public float increase;

			// Armor only
			public float harshness;
			public float cap;
		}
	}
}
