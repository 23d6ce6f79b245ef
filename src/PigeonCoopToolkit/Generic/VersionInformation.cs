/*
 * A serializable version record made of a name and major.minor.patch numbers, which formats as
 * "Name M.m.p" and compares against another version, optionally ignoring the patch number.
 */
using System;
using UnityEngine;

namespace PigeonCoopToolkit.Generic
{
	[Serializable]
	public class VersionInformation
	{
		public string Name;
		
		public int Major = 1;
		
		public int Minor;
		
		public int Patch;

		public VersionInformation( string name, int major, int minor, int patch )
		{
			Name = name;
			Major = major;
			Minor = minor;
			Patch = patch;
		}
		
		public override string ToString()
		{
			return(string.Format("{0} {1}.{2}.{3}",Name, Major, Minor, Patch));
		}
		
		/// <summary>
		/// A loose match ignores Patch, so 1.2.0 matches 1.2.7; a strict match needs all four
		/// fields equal. A null other throws on the first field read.
		/// </summary>
		public bool Match( VersionInformation other , bool looseMatch )
		{
			if(looseMatch)
			{
				return other.Name == Name && other.Major == Major && other.Minor == Minor;
			}
			else
			{
				return other.Name == Name && other.Major == Major && other.Minor == Minor && other.Patch == Patch;
			}
		}
	}
}
