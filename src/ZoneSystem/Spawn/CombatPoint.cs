/*
 * A serializable pairing of a combat point's scene object with its position, which defaults to the
 * origin.
 */
using UnityEngine;
using Seltalio.Common.Timer;
using System;
using Seltalio.Common.Extensions;


namespace ZoneSystem.Spawn
{
	[System.Serializable]
	public class CombatPoint
	{
		public GameObject CombatPointGO;
		public Vector3 combatPointPosition = Vector3.zero;
	}

}
