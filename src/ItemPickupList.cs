/*
 * Holds the pickup configs in a ScriptableObject loaded from Resources and finds a config by
 * reward type. The package getter loads the asset once and caches it. If the asset is missing, it
 * creates an in-memory instance instead. GetPickup by type returns the first matching entry, or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPickupList : ScriptableObject
{
	public const string 			PATH	= "Data/ItemPickupList";
	private static ItemPickupList 	_package;
	
	public static ItemPickupList 	package
	{
		get {
			if( _package == null )
				_package = Resources.Load( PATH ) as ItemPickupList;
			
			if( _package == null )
				_package = ItemPickupList.CreateInstance<ItemPickupList>();
			
			return _package;
		}
	}
	
#pragma warning disable 0414
	public List<ItemPickup.Config> 				itemConfigs;
#pragma warning restore 0414
	
	public static ItemPickup.Config GetPickup( Seltalio.data.RewardType pickupType )
	{
		int index = IndexOf( pickupType );
		
		if( index != -1 ) {
			return GetPickup( index );
		}
		
		return null;
	}
	
	public static ItemPickup.Config GetPickup( int index )
	{
		// The type overload only passes indices found by IndexOf.
		if( index < package.itemConfigs.Count )
			return package.itemConfigs[ index ];

		return null;
	}

	static int IndexOf( Seltalio.data.RewardType pickupType )
	{
		List<ItemPickup.Config> configs = package.itemConfigs;
		for( int i = 0; i < configs.Count; i++ )
		{
			if( configs[ i ].type == pickupType )
			{
				return i;
			}
		}

		return -1;
	}
	
}
