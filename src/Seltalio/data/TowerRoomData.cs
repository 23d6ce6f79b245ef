/*
 * Describes tower rooms as a ScriptableObject reached through a static datasource that loads from
 * resources on first use. Each room is gated by a chapter and a hero level and lists the feature
 * ids it unlocks. CheckLocks passes over every room and, where canUnlock holds, unlocks that
 * room's features. FindRoomForFeature returns the first room whose list contains a given id, or
 * null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Seltalio.Common.Extensions;
using Seltalio.UI;

namespace Seltalio.data
{
	public class TowerRoomData : ScriptableObject
	{
		[Serializable]
		public class Room
		{
			public string nameLocalizationKey;
			public int chapter;
			public int playerLevel;

			[FeatureId]
			public List< string > unlockedGameFeatures;

			public bool canUnlock
			{
				get
				{
					if ( Hero.questManager.HasMainQuest() )
					{
						// Handle levels that have a HeroObjective, like the player becoming potion capable in
						// Level 21.1
						if ( Hero.questManager.mainQuest.questObjectives.Count == 1 &&
							Hero.questManager.mainQuest.currentObjective is HeroObjective )
						{
							if ( Hero.questManager.nextMainQuest != null )
							{
								// The check allows one chapter of lead: for a room with chapter 3,
								// a quest in chapter 2 passes, provided Hero.level is at least
								// playerLevel.
								return Hero.questManager.nextMainQuest.chapter >= this.chapter - 1 && Hero.level >= this.playerLevel;
							}

							// If there is no next quest, the error is logged and control falls
							// through to the check against the current main quest.
							Log.Error(("Tried to look up the next main quest because the current quest's objective ({0}) is a " +
								"HeroObjective, but the next quest can't be found").Populate(Hero.questManager.mainQuest.title));
						}
						return Hero.questManager.mainQuest.chapter >= this.chapter - 1 && Hero.level >= this.playerLevel;
					}
					else
					{
						return false;
					}
				}
			}

			public void Unlock()
			{
				if( this.canUnlock )
				{
					foreach( String unlockableFeature in this.unlockedGameFeatures )
					{
						FeatureUnlockSystem.UnlockFeature( unlockableFeature, true );
					}
				}
			}

		}

		public List< Room > rooms = new List< Room >();
		private static TowerRoomData _datasource;
		public static TowerRoomData datasource
		{
			get
			{
				if ( !_datasource )
				{
					_datasource = Resources.Load< TowerRoomData >( Resource.GetResourcePath( "TowerRoomData", Resource.Type.Data ) );
				}

				return _datasource;
			}
		}

		public void CheckLocks()
		{
			foreach( var room in this.rooms )
			{
				room.Unlock();
			}
		}

		public Room FindRoomForFeature( string featureType )
		{
			foreach( var room in this.rooms )
			{
				if( room.unlockedGameFeatures.Contains( featureType ) )
				{
					return room;
				}
			}
			return null;
		}
	}
}
