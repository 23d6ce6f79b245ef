/*
 * On destruction, heals the hero by the healer percentage, spawns health pickups where the object
 * stood, then runs the base action.
 */
namespace Seltalio.data
{
	using UnityEngine;

	[System.Serializable]
	public class Healer : Destructible
	{
		public Healer ( ) : base()
		{
		}

		protected override void DoDestructibleAction()
		{
			Hero.CalculateHealthOrbHeal( 3, LootData.dataSource.healerPercentage );
			ItemPickup.SpawnPickups( RewardType.Health, destructibleGo.transform.position, 3, 2f, false);

			base.DoDestructibleAction();
		}
	}
}
