using UnityEngine;

namespace Seltalio.data
{
	using ZoneSystem;
	using ZoneSystem.Spawn;

	using System;

	using Common.Extensions;

	//Let's test the new system.  See how it goes.
	[Serializable]
	public class EnemyQuestEventArgs : QuestEventArgs
	{
		public Enemy enemy;
		/// <summary>
		/// AttackParry is a combined action: on this side it also accepts Attack and Parry events.
		/// </summary>
		public enum EnemyQuestEventAction {Kill, Parry, Attack, CenterCamera, GoNearProximity, AttackParry}

		public EnemyQuestEventAction enemyQuestEventAction; //Killing or parrying?


		//Ways to filter the event. For example if you can parry upper left and you use
		//upper right this is an unacceptable parry with certain conditions.
		//Originally created for Parry quest.      Added attack for attack parry quest
		//diagonals were added because dlc dungeons quests required it.
		public enum AttackParryAxis {Any, Vertical, Horizontal, DiagonalLeft, DiagonalRight, None}
		/// <summary>
		/// Any is the first value, so new instances default to the axis wildcard.
		/// </summary>
		public AttackParryAxis attackParryAxis;
		
		public CombatManager.DirectionEnum attackParryDirection;
		
		/// <summary>
		/// This field is not saved, so the entrance link is lost after a load.
		/// </summary>
		[NonSerialized]
		private DungeonEntrance _targetEntrance;

		public EnemyQuestEventArgs(Enemy enemy, EnemyQuestEventAction enemyQuestEventAction)
		{
			this.enemy = enemy;
			this.enemyQuestEventAction = enemyQuestEventAction;
			// The fire count is set to 1 for each fired enemy event.
			this.eventFireCount = 1;
		}
		
		public EnemyQuestEventArgs(Enemy enemy, CombatManager.DirectionEnum directionEnum, EnemyQuestEventAction enemyQuestEventAction)
		{
			this.enemy = enemy;
			this.enemyQuestEventAction = enemyQuestEventAction;
			// The axis is derived from the direction. For example, UpLeft gives DiagonalLeft and
			// Right gives Horizontal.
			attackParryAxis = GetAxisForDirection(directionEnum);
			attackParryDirection = directionEnum;
			this.eventFireCount = 1;
		}
		
		public EnemyQuestEventArgs()
		{
		}

		public override Location questEventLocation
		{
			get
			{
				return (this.enemy == null) ? null : this.enemy.location;
			}
			set
			{
				if(this.enemy != null)
				{
					this.enemy.location = value;
				}
			}
		}
		
		public override string eventAction
		{
			get
			{
				return enemyQuestEventAction.ToString();
			}
		}

		public override bool isCorrupted
		{
			get
			{
				return this.enemy != null && this.enemy.isCorrupted;
			}
		}

		//If I have been supplied an arg, I am something more refined
		//than the base object wildcard.
		protected override int CompareToValues (QuestEventArgs other)
		{
			int returnVal = base.CompareToValues(other);
			//Play a bet on the idea that if I'm NULL
			//the base failed to compare as equal as well.
			//Thus if I'm here then assume the other isn't NULL
			//or other failure conditions.
			if(returnVal == 0 && other is EnemyQuestEventArgs)
			{
				EnemyQuestEventArgs otherComparer = (EnemyQuestEventArgs)other;
				
				
				// Equals is called on this.enemy, so this side needs a non-null enemy.
				bool compareSuccess = this.enemy.Equals(otherComparer.enemy);
				bool actionSuccess = this.enemyQuestEventAction == otherComparer.enemyQuestEventAction;
				//An AttackParry event also accepts attack and parry events.
				if(this.enemyQuestEventAction == EnemyQuestEventAction.AttackParry)
				{
					if(otherComparer.enemyQuestEventAction == EnemyQuestEventAction.Attack || 
					   otherComparer.enemyQuestEventAction == EnemyQuestEventAction.Parry)
					{
						actionSuccess = true;
					}
				}

				bool axisSuccess = true;
				bool dirSuccess = true;
				// The axis and direction filters apply only to Parry, Attack and AttackParry, and
				// only once the action has matched. Any on this side is a wildcard for each filter
				// separately, so a set axis with direction Any checks only the axis.
				if(actionSuccess)
				{
					if(this.enemyQuestEventAction == EnemyQuestEventAction.Parry || 
					   this.enemyQuestEventAction == EnemyQuestEventAction.Attack||
					   this.enemyQuestEventAction == EnemyQuestEventAction.AttackParry)
					{
						axisSuccess = this.attackParryAxis == otherComparer.attackParryAxis || this.attackParryAxis == AttackParryAxis.Any;
						dirSuccess = this.attackParryDirection == otherComparer.attackParryDirection || this.attackParryDirection == CombatManager.DirectionEnum.Any;
					}
				}

				if(compareSuccess && actionSuccess && axisSuccess && dirSuccess)
				{
					returnVal = 0;
				}
				else
				{
					returnVal = -1;
				}
			}
			
			return returnVal;
		}

		/// <summary>
		/// Directions not listed here, including Any, map to None.
		/// </summary>
		private AttackParryAxis GetAxisForDirection(CombatManager.DirectionEnum attackDirectionEnum)
		{

			switch(attackDirectionEnum)
			{
				case CombatManager.DirectionEnum.Left:
				case CombatManager.DirectionEnum.Right:
					return AttackParryAxis.Horizontal;
				case CombatManager.DirectionEnum.Down:
				case CombatManager.DirectionEnum.Up:
					return AttackParryAxis.Vertical;
				case CombatManager.DirectionEnum.DownLeft:
				case CombatManager.DirectionEnum.UpLeft:
					return AttackParryAxis.DiagonalLeft;
				case CombatManager.DirectionEnum.DownRight:
				case CombatManager.DirectionEnum.UpRight:
					return AttackParryAxis.DiagonalRight;
				default:
					return AttackParryAxis.None;
			}
		}
		
		protected override void DespawnTarget (SpawnPoint spawnPoint)
		{
			base.DespawnTarget (spawnPoint);
			if(questEventLocation is DungeonLocation)
			{
				return;
			}
			// Only corrupted enemies are restored, and this.enemy must be non-null here.
			if(this.enemy.isCorrupted)
			{
				EnemySpawnPoint enemySpawnPoint = spawnPoint as EnemySpawnPoint;
				if(enemySpawnPoint != null)
				{
					//If our corrupted enemy is still in use and isn't the current enemy.
					if(enemySpawnPoint.inUse && enemySpawnPoint.enemy.isCorrupted)
					{
						// The enemy currently in combat keeps its corruption and map marker.
						if(!object.Equals(CombatManager.currentEnemy, enemySpawnPoint.enemy))
                        {
							enemySpawnPoint.enemy.SetCorruption(false);
							enemySpawnPoint.enemy.onRemoveMapPoi.SafeInvoke();
						}
					}
				}
			}
		}

		public void SetTargetEntrance(DungeonEntrance entrance)
		{
			this._targetEntrance = entrance;
		}

		public override void DespawnTargets()
		{
			// Spawn-point targets are released before the dungeon entrance.
			base.DespawnTargets();

			if(this._targetEntrance != null)
			{
				this._targetEntrance.ReleaseFromObjective(this);
				this._targetEntrance = null;
			}
		}

		/// <summary>
		/// This throws if enemy is null.
		/// </summary>
		public override string ToString()
		{
			return "Enemy "+this.enemy.ToString()+ "# enemyQuestEventAction: " + this.enemyQuestEventAction + "# attackParryAxis: " + this.attackParryAxis + "# attackParryDirection: " + this.attackParryDirection;
		}
	}
}
