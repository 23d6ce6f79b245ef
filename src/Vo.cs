/*
 * Counts parry outcomes per demon type and per attack in a ParryTrackingDatabase. The database is
 * loaded lazily from a binary file under persistentDataPath on first access, and Save, Upload and
 * Clear write it back. Upload sends one request per attack with its counts. A separate method
 * bumps global per-direction statistics counters for successful parries and timing-only misses.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParryTracking : Singleton<ParryTracking>
{
	public ParryTrackingDatabase _ParryTrackingData;

	public ParryTrackingDatabase parryTrackingData
	{
		get
		{
			// Load always assigns a database, so after the first access this is never null.
			if (this._ParryTrackingData == null)
			{
				this.Load();
			}
			return this._ParryTrackingData;
		}
	}

	public void Add(string aDemonType, string aDemonAttack, bool aFaildTiming, bool aFailedAngle)
	{
		this.parryTrackingData.Add(aDemonType, aDemonAttack, aFaildTiming, aFailedAngle);
	}

	public void SeltalioTracking(GlobalSwipeDirHelper.SwipeDir aDirection, bool aFaildTiming, bool aFailedAngle)
	{
		// Only a clean parry or a timing-only miss is counted; any failed angle records nothing,
		// and a down swipe is counted in neither case.
		if (!aFaildTiming && !aFailedAngle)
		{
			switch (aDirection)
			{
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_UP:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countParries_direction_T++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN:
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countParries_direction_L++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countParries_direction_R++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countParries_direction_TL++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countParries_direction_TR++;
				break;
			}
		}
		else if (aFaildTiming && !aFailedAngle)
		{
			switch (aDirection)
			{
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_UP:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countMissedTiming_direction_T++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN:
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countMissedTiming_direction_L++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countMissedTiming_direction_R++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countMissedTiming_direction_TL++;
				break;
			case GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP:
				Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countMissedTiming_direction_TR++;
				break;
			}
		}
	}

	public void Load()
	{
		// A file that fails to read is replaced in memory by an empty database but stays on disk
		// until the next Save.
		if (File.Exists(Application.persistentDataPath + "/ParryTrackingDatabase.info"))
		{
			FileStream fileStream = File.Open(Application.persistentDataPath + "/ParryTrackingDatabase.info", FileMode.Open);
			BinaryReader reader = new BinaryReader(fileStream);
			try
			{
				this._ParryTrackingData = ParryTrackingDatabase.Read(reader);
			}
			catch (Exception)
			{
				this._ParryTrackingData = new ParryTrackingDatabase();
			}
			// Closing the reader also closes the underlying file stream.
			reader.Close();
		}
		else
		{
			this._ParryTrackingData = new ParryTrackingDatabase();
			// Writes the empty database at once, so the file exists on later loads.
			this.Save();
		}
	}

	public void Save()
	{
		// File.Create replaces any existing file; Write treats a null database as zero enemies.
		FileStream fileStream = File.Create(Application.persistentDataPath + "/ParryTrackingDatabase.info");
		BinaryWriter writer = new BinaryWriter(fileStream);
		ParryTrackingDatabase.Write(writer, this._ParryTrackingData);
		writer.Close();
	}

	private void PostScore(string demonName, string animationName, int TimingFails, int AngleFails, int totalParrys)
	{
		string url = "http://www.parrystats.example/fantasy/addparry.php?";
		url = url + "DemonName=" + demonName;
		url = url + "&Animation=" + animationName;
		url = url + "&TimingFails=" + TimingFails;
		url = url + "&AngleFails=" + AngleFails;
		url = url + "&SucecfullParrys=" + totalParrys;
		WWW www = new WWW(url);
		this.WaitForRequest(www);
	}

	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			Debug.Log("WWW Ok! - result: " + www.data);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
	}

	public void Upload()
	{
		// Saves first, then sends one request per demon type and attack pair: two types with three
		// and one attacks give four requests.
		this.Save();
		for (int i = 0; i < this.parryTrackingData.EnemyList.Count; i++)
		{
			for (Dictionary<string, ParryTrackingDatabase.Fails>.Enumerator enumerator = this.parryTrackingData.EnemyList[i].FaildList.GetEnumerator(); enumerator.MoveNext();)
			{
				KeyValuePair<string, ParryTrackingDatabase.Fails> attackFails = enumerator.Current;
				this.PostScore(this.parryTrackingData.EnemyList[i].DemonType, attackFails.Key, attackFails.Value.FaildTiming, attackFails.Value.FailedAngle, attackFails.Value.SucecfullParrys);
			}
		}
	}

	public void Clear()
	{
		// The file is rewritten holding an enemy count of zero.
		this.parryTrackingData.EnemyList.Clear();
		this.Save();
	}
}
/// <summary>
/// Stores parry counts in a list of demon types, each with a dictionary from attack name to three
/// counters, plus a hand-written binary format whose field order Write and Read must share.
/// </summary>
[Serializable]
public class ParryTrackingDatabase
{
	[Serializable]
	public class Fails
	{
		public int FaildTiming;

		public int FailedAngle;

		public int SucecfullParrys;
	}

	[Serializable]
	public class Enemy
	{
		public string DemonType = string.Empty;

		/// <summary>
		/// Starts with capacity zero.
		/// </summary>
		public Dictionary<string, ParryTrackingDatabase.Fails> FaildList = new Dictionary<string, ParryTrackingDatabase.Fails>(0);
	}

	public List<ParryTrackingDatabase.Enemy> EnemyList = new List<ParryTrackingDatabase.Enemy>();

	public void Add(string aDemonType, string aDemonAttack, bool failedTiming, bool failedAngle)
	{
		// Linear search; Add only creates a type when none matches, so each type appears once.
		int enemyIndex = -1;
		for (int i = 0; i < this.EnemyList.Count; i++)
		{
			if (this.EnemyList[i].DemonType == aDemonType)
			{
				enemyIndex = i;
			}
		}
		if (enemyIndex == -1)
		{
			ParryTrackingDatabase.Enemy enemy = new ParryTrackingDatabase.Enemy();
			enemy.DemonType = aDemonType;
			this.EnemyList.Add(enemy);
			enemyIndex = this.EnemyList.Count - 1;
		}
		if (!this.EnemyList[enemyIndex].FaildList.ContainsKey(aDemonAttack))
		{
			this.EnemyList[enemyIndex].FaildList.Add(aDemonAttack, new ParryTrackingDatabase.Fails());
		}
		// A parry that fails both timing and angle raises both failure counts; only one that fails
		// neither counts as a success.
		if (failedTiming)
		{
			this.EnemyList[enemyIndex].FaildList[aDemonAttack].FaildTiming++;
		}
		if (failedAngle)
		{
			this.EnemyList[enemyIndex].FaildList[aDemonAttack].FailedAngle++;
		}
		if (!failedAngle && !failedTiming)
		{
			this.EnemyList[enemyIndex].FaildList[aDemonAttack].SucecfullParrys++;
		}
	}

	/// <summary>
	/// Layout is an int enemy count, then per enemy its type string, an int attack count, and per
	/// attack the key followed by timing, angle and success ints.
	/// </summary>
	public static void Write(BinaryWriter writer, ParryTrackingDatabase database)
	{
		int enemyCount = (database == null) ? 0 : database.EnemyList.Count;
		writer.Write(enemyCount);
		for (int i = 0; i < enemyCount; i++)
		{
			ParryTrackingDatabase.Enemy enemy = database.EnemyList[i];
			// BinaryWriter cannot write a null string, so a null type is saved as empty.
			writer.Write(enemy.DemonType ?? string.Empty);
			writer.Write(enemy.FaildList.Count);
			foreach (KeyValuePair<string, ParryTrackingDatabase.Fails> pair in enemy.FaildList)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value.FaildTiming);
				writer.Write(pair.Value.FailedAngle);
				writer.Write(pair.Value.SucecfullParrys);
			}
		}
	}

	public static ParryTrackingDatabase Read(BinaryReader reader)
	{
		ParryTrackingDatabase database = new ParryTrackingDatabase();
		// A truncated or foreign file makes these reads throw, which Load catches.
		int enemyCount = reader.ReadInt32();
		for (int i = 0; i < enemyCount; i++)
		{
			ParryTrackingDatabase.Enemy enemy = new ParryTrackingDatabase.Enemy();
			enemy.DemonType = reader.ReadString();
			int failCount = reader.ReadInt32();
			for (int j = 0; j < failCount; j++)
			{
				string key = reader.ReadString();
				ParryTrackingDatabase.Fails fails = new ParryTrackingDatabase.Fails();
				fails.FaildTiming = reader.ReadInt32();
				fails.FailedAngle = reader.ReadInt32();
				fails.SucecfullParrys = reader.ReadInt32();
				// The indexer overwrites a repeated key instead of throwing.
				enemy.FaildList[key] = fails;
			}
			database.EnemyList.Add(enemy);
		}
		return database;
	}
}
