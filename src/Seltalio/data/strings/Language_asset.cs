/*
 * Holds one language's terms as a Unity asset and translates keys through a dictionary keyed by
 * each key string's hash code. GetTerm and the keys property build that dictionary and key list on
 * first use, and a reset call rebuilds them. Translate returns the term's value, or the key itself
 * when no term matches.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data.strings
{
	public class Language : ScriptableObject
	{
		public string name;
		public List<TermData> terms = new List<TermData>();
		
		private Dictionary<int, TermData> _termDict;
		private List<string> _keys;
		private List<string> _sortedKeys;

		private void GenerateInternals(bool reset)
		{
			if (reset || _termDict == null)
			{
				_termDict = new Dictionary<int, TermData>(terms.Count);

				foreach (TermData term in terms)
				{
					try
					{
						// Add throws when two keys share a hash, or when a key is null; the error
						// is logged and the first term kept.
						_termDict.Add(term.key.GetHashCode(), term);
					}
					catch (Exception e)
					{
						Console.WriteLine(e);
						Debug.LogError("Term was faulty: " + term.key);
					}
				}
			}
			
			if(reset || _keys == null)
			{
				_keys = new List<string>(terms.Count);

				foreach (TermData term in terms)
				{
					_keys.Add(term.key);
				}
			}
		}
		
		public string Translate(string key)
		{
			TermData term = GetTerm(key);
			if( term == null ) 
			{
				if (UnityEngine.Application.isPlaying)
				{
					Log.Error("Translation not found for key {0} in {1}".Populate(key, name), null);
				}

				return key;
			}
			
			return term.value;
		}
		
		public TermData GetTerm(string key)
		{
			if(string.IsNullOrEmpty(key))
			{
				// A null or empty key yields a new empty TermData, not null, so Translate returns
				// an empty string rather than the key.
				return new TermData();
			}

			GenerateInternals(false);
			
			TermData term;
			// TryGetValue leaves term null on a miss, which callers use as the not-found
			// signal.
			_termDict.TryGetValue(key.GetHashCode(), out term);
			return term;
		}
		
		public List<string> keys
		{
			get
			{
				GenerateInternals(false);
				return _keys;
			}
		}
	}

	[Serializable]
	public class TermData
	{
		public string key = string.Empty;
		public string value = string.Empty;
		public string category = string.Empty;

		public override string ToString()
		{
			return value;
		}
	}
}
