/*
 * Serializable record tying a tutorial arrow object to a parry axis and a direction, editable in
 * the inspector.
 */
using System;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	[Serializable]
	public class TutorialArrowReferences
	{
		public GameObject arrow;
		public EnemyQuestEventArgs.AttackParryAxis attackParryAxis;
		public CombatManager.DirectionEnum direction;
	}
}
