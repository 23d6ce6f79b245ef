/*
 * Maps keys to values through two parallel lists that Unity can serialize, paired by index. Add
 * keeps the first value for a repeated key, reading a missing key gives default(U), and setting a
 * missing key does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace NodeSys
{
//---------------- Generic Serializable Types ----------------
[Serializable]
public class TupleDict<T,U>
{
	[SerializeField]
	private List<T> keys = new List<T>();
	[SerializeField]
	private List<U> values = new List<U>();
	
	public void Add(T key, U value)
	{
		if(keys.Contains(key))
			return;

		keys.Add(key);
		values.Add(value);
	}

	public void Remove(T key)
	{
		if(!keys.Contains(key))
			return ;

        int iKeyIndex = keys.IndexOf( key );
        keys.RemoveAt( iKeyIndex );
        values.RemoveAt( iKeyIndex );
	}

	public U this[T key]
	{
		
		get{ 
			// If the lists differ in length, both are emptied and default(U) is returned.
			if(keys.Count != values.Count)
			{
				keys.Clear();
				values.Clear();
				return default(U);
			}
			
			if(!keys.Contains(key))
				return default(U);

				return values[keys.IndexOf(key)];}

		set{ 
			if(!keys.Contains(key))
				return;

			values[keys.IndexOf(key)] = value;}

	}
}
}
