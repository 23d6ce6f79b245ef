/*
 * Holds tunable combat parameters in a string-keyed table of boxed floats, Vector2s and Vector3s.
 * The constructor fills defaults, Set or ImportFromTSV overwrite or add entries, and the typed
 * getters unbox them. Each getter must match the type stored under its key, so tuning data has to
 * keep each key's shape.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections;

namespace DorteVan.data
{
	public class CombatData
	{
		
		/// <summary>
		/// A missing key yields null from the Hashtable, so the getter's cast throws instead of
		/// giving a default.
		/// </summary>
		private Hashtable _dataTabel = new Hashtable();
		
		public bool UseDamageTexture = false;

		/* This class is used to tweak the battle parametes  */
		
		public CombatData()
		{
			// Defaults are float literals, even whole values such as 13f; an int stored via Set
			// would make GetFloat throw InvalidCastException when unboxing.
			_dataTabel.Add("PlayerAttackSpeed", 1.0f);
			_dataTabel.Add("DemonAttackSpeed", 1.0f);
			_dataTabel.Add("ProtectiveDemonAttackSpeed", 0.8f);
			
			_dataTabel.Add("CombatSwipeLength", 2f);
			_dataTabel.Add("FramesToBlockWhenParry", 13f);
			
			_dataTabel.Add("SmalShakePower", 0.2f);
			_dataTabel.Add("BigShakePower", 0.3f);
			_dataTabel.Add("CameraAttackSpeed", 8.0f);
			
			_dataTabel.Add("ParryShakePower", 0.6f);
			_dataTabel.Add("ParryShakeTime", 1.8f);
			_dataTabel.Add("HitPunchPower", 3.0f);
			_dataTabel.Add("HitPunchTime", 3.5f);
			
			_dataTabel.Add("angelParryFrame", 5f);
			_dataTabel.Add("LeftParry", new Vector3(-0.9f, 1.8f, 1.5f));
			_dataTabel.Add("RightParry", new Vector3(1.0f, 1.7f, 1.5f));
			_dataTabel.Add("UpParry", new Vector3(0f, 2.5f, 1.5f));
			_dataTabel.Add("UpLeftParry", new Vector3(0f, 2.5f, 1.5f));
			_dataTabel.Add("UpRightParry", new Vector3(1f, 2f, 2f));
			
			_dataTabel.Add("UseCameraMotionOnWrath", 1f);
			_dataTabel.Add("wrathCameraOffset", new Vector2(2.8f, 2.31f));
			_dataTabel.Add("wrathCameraRotation", new Vector2(0.8f, 0.36f));
			_dataTabel.Add("wrathCameraDistance", 2.4f);
			_dataTabel.Add("wrathCameraResetTime", 0.8f);
			
			_dataTabel.Add("RandomSliceValue", 40f);
			
			
			_dataTabel.Add("FrameBetweenAttackGlobal", 0f);
			_dataTabel.Add("FrameBetweenSequenceGlobal", 0f);
			_dataTabel.Add("FrameBetweenFinishedAttacksGlobal", 0f);
			_dataTabel.Add("_NemesisValueToTriggerHealthBarrier", 0f);
			
		}
		
		public void Set(String aValue,object aObj)
		{
			_dataTabel[aValue]=aObj;
		}
		
		public float GetFloat(String aValue)
		{
			return (float)_dataTabel[aValue];
			
		}
		
		public Vector3 GetVector3(String aValue)
		{
			return (Vector3)_dataTabel[aValue];
			
		}
		
		public Vector2 GetVector2(String aValue)
		{
			return (Vector2)_dataTabel[aValue];
			
		}
		
		public void ImportFromTSV(string tsvData)
		{
			string[] rows = tsvData.Split('\n');
			
			// Starts at 1 because row 0 is treated as a header.
			for (int x = 1; x < rows.Length; x++)
			{
				string[] parts = rows[x].Split('\t');
				// The count of non-empty cells picks the type, but values are read by position:
				// "Key\t1.5\t" counts 2 and stores 1.5, while "Key\t\t1.5" also counts 2 but
				// parts[1] is empty, so the parse fails and the row is skipped.
				int full_parts = 0;
				
				for (int y = 0; y < parts.Length; y++)
				{
					if (parts[y].Length > 0)
					{
						full_parts++;
					}
				}
				
				if (full_parts == 2)
				{
					float val = 0.0f;
					// Parsing uses the invariant culture, so "0.8" is read the same on every
					// device.
					bool success = float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val);
					// A failed parse keeps the previous value; a key not in the defaults is added.
					if (success == true)
					{
						this._dataTabel [parts [0]] = val;
					}
				}
				
				// A row ending in a tab before "\r" counts the "\r" as a third cell, so it takes
				// this path and fails to parse. Rows with one cell, or five or more, are ignored.
				if (full_parts == 3)
				{
					float val1 = 0.0f;
					float val2 = 0.0f;
					bool success = float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val1) && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out val2);
					if (success == true)
					{
						this._dataTabel[parts[0]] = new Vector2(val1, val2);
					}
				}
				
				if (full_parts == 4)
				{
					float val1 = 0.0f;
					float val2 = 0.0f;
					float val3 = 0.0f;

					bool success = float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val1) && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out val2) && float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out val3);
					if (success == true)
					{
						this._dataTabel[parts[0]] = new Vector3(val1, val2, val3);
					}
				}
			}
		}
	}
}
