/*
 * Keeps one player's saved game in memory and moves it to and from a chunked binary file. Simple
 * values live in a keyed data store seeded from a defaults table. Quests, missions, shards,
 * potions, waypoints, features, achievements and purchase queues live in fields, and each group is
 * packed into its own chunk with BinaryFormatter. Loading goes through LoadProfileData, which
 * checks the signature and version, hands each chunk to its reader and sets the profile state;
 * saving goes through GetProfileData and SaveToFile. Changes are tracked by the store's dirty flag
 * plus a local flag that property setters raise, and SaveIfDirty writes only when either is set.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using UnityEngine;

using Seltalio.Common.Extensions;
using Seltalio.Common.Plugins.DeviceUtility;
using Seltalio.Common.Utility;
using Seltalio.Controllers;
using Seltalio.UI;

namespace Seltalio.data
{
	public class PlayerProfile
	{
		/// <summary>
		/// Outcome of loading. Only Valid lets GetProfileData produce bytes; Invalid follows any
		/// load error, and RequiresNewerVersion follows a file whose version exceeds VERSION.
		/// </summary>
		public enum ProfileState
		{
			NotLoaded,
			Valid,
			Invalid,
			RequiresNewerVersion
		}

		/// <summary>
		/// Where the saved hero stands. None makes GetHeroPlacement report no saved placement, and
		/// Dungeon sets its flipped output.
		/// </summary>
		public enum HeroPlacement
		{
			None,
			Zone,
			Dungeon
		}

		public const Zone.ZoneId DEFAULT_START_ZONE = Zone.ZoneId.OuterSanctum;
		/// <summary>
		/// Base name that BackupAndDeleteLocal moves, and from which backup names are built, e.g.
		/// saved_game-backup-2.
		/// </summary>
		public const string LOCAL_SAVE_NAME = "saved_game";

		/// <summary>
		/// Written as the first string of every profile; LoadProfileData rejects any data whose
		/// first string differs.
		/// </summary>
		private const string FILE_SIGNATURE = "dawnbringer_data";
		/// <summary>
		/// Passed to FileUtil.Save and to both FileUtil.Load calls, so the same value is used for
		/// every write and read.
		/// </summary>
		private const string FILEUTIL_SECRET = "<FILEUTIL_SECRET>";

		/// <summary>
		/// Format version stamped into the header. Files with a larger number are refused; files
		/// with the same or a smaller one are read.
		/// </summary>
		private const int VERSION = 2;
		/// <summary>
		/// Chunk count written into the header. It must equal the twelve chunk blocks
		/// GetProfileData writes, because the loader reads exactly this many chunk headers.
		/// </summary>
		private const int FILE_CHUNK_COUNT = 12;
		private const bool COMPRESSION_ENABLED = false;

		/// <summary>
		/// Chunk names written before each chunk's length. LoadProfileData matches on them, so
		/// renaming one makes that chunk in existing files be skipped as unknown.
		/// </summary>
		private const string SHARD_CHUNK_SIGNATURE = "shards";
		private const string QUEST_STATS_CHUNK_SIGNATURE = "questStats";
		private const string POTIONS_CHUNK_SIGNATURE = "potions";
		private const string BREADCRUMBS_CHUNK_SIGNATURE = "breadcrumbs";
		private const string DATA_STORE_CHUNK_SIGNATURE = "dataStore";
		private const string MAINQUEST_CHUNK_SIGNATURE = "mainQuest";
		private const string MISSIONS_CHUNK_SIGNATURE = "missions";
		private const string GAME_FEATURES_CHUNK_SIGNATURE = "gameFeatures";
		private const string WAYPOINTS_CHUNK_SIGNATURE = "waypoints";
		private const string SURVEY_SETTINGS_CHUNK_SIGNATURE = "surveySettings";
		private const string GPGS_ACHIEVEMENTS = "gpgsAchievements";
		private const string IAP_CHUNK_SIGNATURE = "inAppPurchase";

		/// <summary>
		/// Changed only by LoadGameSaveDataSettings, which runs only for default profiles. When
		/// false, SaveToFile skips the write but still clears the dirty flags.
		/// </summary>
		private bool _allowSaveGame = true;

		// This is used until we have a reliable way of getting the app version.
		private const string EXPECTED_ASSEMBLY_VERSION = "0.0.0.0";

		/// <summary>
		/// Settings asset loaded by LoadGameSaveDataSettings; LoadDefault reads its default start
		/// zone from it.
		/// </summary>
		private GameSaveDataSettings _gameSaveDataSettings;

		/// <summary>
		/// Working copy of the earn-rate timer. It is copied into the store just before each save
		/// and back out after each load, so increments never touch the store directly.
		/// </summary>
		private float _earnRateEventCurrentGameTime;

		// Indicates if the data is dirty and needs to be saved
		private bool _dirty = false;

		/// <summary>
		/// Play time gathered since the last flush into the stored PlayedTime; see
		/// IncrementPlayTime.
		/// </summary>
		private float _playedTime;

		/// <summary>
		/// Seconds that must pile up in _playedTime before they are added to the stored total.
		/// </summary>
		private const float THRESHOLD_TO_SAVE_TIME = 1f;

		// The max amount of backups a player can have before overwriting the last
		// made one.
		private const int MAX_BACKUPS = 4;

		/// <summary>
		/// The field-held state from here on is not in the data store. It is written to and read
		/// from its own chunks, and its setters call MakeDirty.
		/// </summary>
		private MainQuest _mainQuest;

		private SurveySettings _surveySettings;

		private Mission _easyMission;
		private Mission _hardMission;
		private Mission _epicMission;

		private List<GPGSAchievement> _gpgsAchievements;

		/// <summary>
		/// Public collections are saved as they stand at save time; changing their contents does
		/// not by itself mark the profile dirty.
		/// </summary>
		public Dictionary<GameEventType, int> breadcrumbEventCounts = new Dictionary<GameEventType, int>();
		public Dictionary<Stat, int> gameStats = new Dictionary<Stat, int>();
		public Dictionary<string, List<Relic.Piece>> guardianRelicPieces = new Dictionary<string, List<Relic.Piece>>();
		
		/// <summary>
		/// Each socket starts as a new tuple for its socket type and is replaced by ReadShards when
		/// a shards chunk is loaded.
		/// </summary>
		private ShardManager.SocketTuple _heroicSocket = new ShardManager.SocketTuple(Shard.ShardSocketType.Heroic);
		private ShardManager.SocketTuple _potionSocket = new ShardManager.SocketTuple(Shard.ShardSocketType.Potion);
		private ShardManager.SocketTuple _wrathSocket = new ShardManager.SocketTuple(Shard.ShardSocketType.Wrath);

		public List<Shard> shardInventory = new List<Shard>();
		/// <summary>
		/// The capacity of three only presizes the list; loading replaces it with whatever list was
		/// saved.
		/// </summary>
		public List<Potion> potions = new List<Potion>(3);
		public List<RevalidationRequest> iapRevalidationQueue = new List<RevalidationRequest>();
		public List<string> lateValidatedProductIDs = new List<string>();

		private bool _isBrewingPotions;

		/// <summary>
		/// Defaults table handed to every DataStore created here, for new profiles and for loads
		/// alike. Each entry gives a key, its stored type and its starting value, and keys map to
		/// ints through the (x) =&gt; (int)x lambda. Because the table is static, the
		/// FirstStartGameDateTime default and the Android-only push default are both fixed once,
		/// when the class is first used.
		/// </summary>
		private static DataStore<DataKey>.BaseValue[] _defaults = new DataStore<DataKey>.BaseValue[]
		{
		//	Key									Default value
			new DataStore<DataKey>.Value<int>   (DataKey.NotSet,                 0),
			new DataStore<DataKey>.Value<int>   (DataKey.Titanite,               0),
			new DataStore<DataKey>.Value<int>   (DataKey.HardCurrency,           0),
			new DataStore<DataKey>.Value<int>   (DataKey.BlackIron,              0),
			new DataStore<DataKey>.Value<int>   (DataKey.DragonScale,            0),
			new DataStore<DataKey>.Value<int>   (DataKey.PlayerLevel,            1),
			new DataStore<DataKey>.Value<int>   (DataKey.LastCollectedPlayerLevel, 1),
			new DataStore<DataKey>.Value<int>   (DataKey.WorldLevel,             1),
			new DataStore<DataKey>.Value<int>   (DataKey.SwordLevel,             1),
			new DataStore<DataKey>.Value<int>   (DataKey.HelmetLevel,            1),
			new DataStore<DataKey>.Value<int>   (DataKey.ArmorLevel,             1),
			new DataStore<DataKey>.Value<DateTime>(DataKey.SwordUpgradeEndUTC,       DateTime.MinValue),
			new DataStore<DataKey>.Value<DateTime>(DataKey.HelmetUpgradeEndUTC,      DateTime.MinValue),
			new DataStore<DataKey>.Value<DateTime>(DataKey.ArmorUpgradeEndUTC,       DateTime.MinValue),
			new DataStore<DataKey>.Value<GearUpgradeState[]>(DataKey.GearUpgradeState, new GearUpgradeState[] { 
						                                                     GearUpgradeState.Idle,
						                                                     GearUpgradeState.Idle,
						                                                     GearUpgradeState.Idle
			                                                 }),
			new DataStore<DataKey>.Value<int>   (DataKey.CurrentExp,             0),
			new DataStore<DataKey>.Value<bool[]>(DataKey.MaterialFirstTimeCelebration,
																new bool[] {
																	true, // titanite
																	true, // dragonscale
																	true  // blackiron
																}),
			new DataStore<DataKey>.Value<string>(DataKey.RelicSkeleton,          string.Empty),
			new DataStore<DataKey>.Value<int>   (DataKey.RelicPiece,             0),
			new DataStore<DataKey>.Value<int>   (DataKey.DailyQuestRewardTier,   0),
			new DataStore<DataKey>.Value<int>   (DataKey.DailyQuestCurrentSeqNum, -1),
			new DataStore<DataKey>.Value<int>   (DataKey.DailyQuestClaimedSeqNum, -1),
			new DataStore<DataKey>.Value<DateTime>(DataKey.DailyQuestDeadline,       DateTime.MinValue),
			new DataStore<DataKey>.Value<float> (DataKey.DailyQuestServerTimeOffset, 0f),
			new DataStore<DataKey>.Value<bool>  (DataKey.MusicEnabled,           true),
			new DataStore<DataKey>.Value<bool>  (DataKey.SoundEnabled,           true),
			new DataStore<DataKey>.Value<bool>  (DataKey.PushNotificationsEnabled, Application.platform == RuntimePlatform.Android),

			new DataStore<DataKey>.Value<float> (DataKey.HeroHealth,             0f),
			new DataStore<DataKey>.Value<HeroPlacement>(DataKey.HeroPlacement,   HeroPlacement.Zone),
			new DataStore<DataKey>.Value<Zone.ZoneId>(DataKey.HeroZone,          Zone.ZoneId.OuterSanctum),
			new DataStore<DataKey>.Value<float[]>(DataKey.HeroPosition,          new float[3]),
			new DataStore<DataKey>.Value<float[]>(DataKey.HeroRotation,          new float[4]),
			new DataStore<DataKey>.Value<int>   (DataKey.HeroWrathPoints,        0),
			new DataStore<DataKey>.Value<TutorialManager.TutorialId>(DataKey.CurrentTutorialId,
			                                                                     TutorialManager.TutorialId.Combat),
			new DataStore<DataKey>.Value<bool>  (DataKey.TutorialCompleted,          false),
			new DataStore<DataKey>.Value<string>(DataKey.DeviceName,             "N/A"),
			new DataStore<DataKey>.Value<float>	(DataKey.PlayedTime,										 0.0f),
			new DataStore<DataKey>.Value<bool> (DataKey.HasInAppPurchases,			 false),
			new DataStore<DataKey>.Value<string>(DataKey.FacebookID,             String.Empty),
			new DataStore<DataKey>.Value<DateTime>(DataKey.LastSaveTimestampUTC,     DateTime.MinValue),
			new DataStore<DataKey>.Value<DateTime>(DataKey.LastNotificationReminder, DateTime.MinValue),

			new DataStore<DataKey>.Value<DateTime>(DataKey.DailyQuestServerDeadline, DateTime.MinValue),
			new DataStore<DataKey>.Value<bool>  (DataKey.LoadTutorialFromSavedGame, false),

			new DataStore<DataKey>.Value<DateTime>(DataKey.ShardOreEndUTC,           DateTime.MinValue),
			new DataStore<DataKey>.Value<DateTime>(DataKey.SuperiorShardOreEndUTC,   DateTime.MinValue),
			new DataStore<DataKey>.Value<float>(DataKey.EarnRateEventCurrentGameTime,0f),
			new DataStore<DataKey>.Value<string>(DataKey.StatisticsStorageData,      string.Empty),
			new DataStore<DataKey>.Value<string>(DataKey.StatisticsPlayerId,     string.Empty),
			new DataStore<DataKey>.Value<int>   (DataKey.TotalAmountOfMainQuestObjCompleted, 0),

			new DataStore<DataKey>.Value<DateTime>(DataKey.DailyVideoLastPlayedUTC,  DateTime.MinValue),

			new DataStore<DataKey>.Value<DateTime>(DataKey.FirstStartGameDateTime,	DateTime.UtcNow),
			new DataStore<DataKey>.Value<DateTime>(DataKey.LastShowedInterstitial,	DateTime.MinValue),
		};

		

		/// <summary>
		/// False only when the settings asset read for a new profile disallows saving.
		/// </summary>
		public bool allowSaveGame {
			get {
				return _allowSaveGame;
			}
		}

		/// <summary>
		/// Relative name combined with GetSaveDataFolder. When it is empty or null, no file is read
		/// at construction and SaveToFile refuses to write.
		/// </summary>
		public string filename {
			get;
			set;
		}

		public ProfileState state {
			get;
			private set;
		}

		/// <summary>
		/// SaveToFile stamps this just before serialising, so it records the last save that got
		/// past the allow check, even if the file write itself then failed.
		/// </summary>
		public System.DateTime lastSaveTimestampUTC {
			get {
				return dataStore.GetValue<System.DateTime>(DataKey.LastSaveTimestampUTC);
			}
		}

		/// <summary>
		/// Assigned during loading and in LoadDefault. It stays null if loading stopped on a newer
		/// version, or on an error before the data-store chunk was read.
		/// </summary>
		public DataStore<DataKey> dataStore {
			get;
			private set;
		}

		/// <summary>
		/// Reads the file at GetSaveDataFullPath. A missing file yields a fresh default profile;
		/// any other failure leaves the state Invalid.
		/// </summary>
		public PlayerProfile(string filename)
		{
			this.state = ProfileState.NotLoaded;
			this.filename = filename;
			LoadFromFile();
		}

		/// <summary>
		/// Loads from the given stream but keeps the filename for later saves; a null stream gives
		/// a default profile.
		/// </summary>
		public PlayerProfile(Stream dataStream, string filename)
		{
			this.state = ProfileState.NotLoaded;
			this.filename = filename;
			LoadFromStream(dataStream);
		}

		/// <summary>
		/// No filename is set, so SaveToFile refuses this profile until filename is assigned.
		/// </summary>
		public PlayerProfile(byte[] profileData)
		{
			this.state = ProfileState.NotLoaded;
			LoadProfileData(profileData);
		}

		/// <summary>
		/// Order matters here. Cached values are pushed into the store and the timestamp is set
		/// before GetProfileData, so both end up in the written bytes. A null result is turned into
		/// an exception so it shares the logging path; in that case the dirty flags stay set and a
		/// later SaveIfDirty tries again.
		/// </summary>
		private void SaveToFile()
		{
			if (string.IsNullOrEmpty(this.filename))
			{
				Log.Error("Cannot save player profile because the profile doesn't have a filename");
			}
			else
			{
				string data_path = GetSaveDataFullPath();
				try
				{
					if(_allowSaveGame)
					{
						SaveCachedValuesToDataStore();
						
						dataStore.SetValue<System.DateTime>(DataKey.LastSaveTimestampUTC, System.DateTime.UtcNow);
						byte[] outData = GetProfileData();
						if (outData == null)
						{
							throw new Exception("Cannot generate player profile data for saving");
						}
						FileUtil.Save(data_path, outData, FILEUTIL_SECRET, 0, outData.Length);
					}
					// Reached after a successful write, or when saving is disallowed; either way
					// the profile now counts as clean.
					dataStore.ClearDirty();
					_dirty = false;
				}
				catch (Exception e)
				{
					Log.Error("Error saving player profile \"{0}\".\n{1}".Populate(this.filename,
					                                                               e.Message));
				}
			}
		}

		private void LoadFromFile()
		{
			// An empty filename is treated like a missing file and gives defaults.
			if (string.IsNullOrEmpty(this.filename))
			{
				LoadDefault();
				state = ProfileState.Valid;
			}
			else
			{
				try
				{
					byte[] data = FileUtil.Load(GetSaveDataFullPath(), FILEUTIL_SECRET);
					LoadProfileData(data);
				}
				catch (FileNotFoundException)
				{
					// Only a missing file is treated as a new player. The defaults are marked
					// Valid so the profile can be saved later.
					LoadDefault();
					state = ProfileState.Valid;
				}
				catch (Exception e)
				{
					Log.Error("There was an error loading player profile \"{0}\".\n{1}".Populate(this.filename, e));
					this.state = ProfileState.Invalid;
				}
			}
		}

		private void LoadFromStream(Stream stream)
		{
			if (stream != null)
			{
				byte[] data = FileUtil.Load(stream, FILEUTIL_SECRET);
				LoadProfileData(data);
			}
			else
			{
				LoadDefault();
				state = ProfileState.Valid;
			}
		}

		/// <summary>
		/// Layout: the signature string, VERSION and the chunk count, then for each chunk its
		/// signature string, its byte length as an int, and its bytes. Each chunk is first built in
		/// its own MemoryStream so its length is known before the header is written. Returns null
		/// when the state is not Valid or when any writer throws.
		/// </summary>
		public byte[] GetProfileData()
		{
			if (this.state != ProfileState.Valid)
			{
				Log.Error("Cannot save \"{0}\" because the profile state is {1}".Populate(this.filename, this.state));
			}
			else
			{
				try
				{
					using (MemoryStream saveDataMem = new MemoryStream())
					{
						BinaryWriter saveDataWriter = new BinaryWriter(saveDataMem);
						// BinaryWriter prefixes strings with their length, which is how
						// BinaryReader.ReadString finds them again on load.
						saveDataWriter.Write(PlayerProfile.FILE_SIGNATURE);
						saveDataWriter.Write(PlayerProfile.VERSION);
						saveDataWriter.Write(PlayerProfile.FILE_CHUNK_COUNT);

						using (MemoryStream ms = new MemoryStream())
						{
							// The data store writes straight to the stream, while the other chunks
							// go through a BinaryWriter.
							dataStore.WriteTo(ms);
							saveDataWriter.Write(PlayerProfile.DATA_STORE_CHUNK_SIGNATURE);
							// The length is taken after the chunk is complete, and ms.WriteTo
							// places the body right after this int.
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteQuestStats(writer);
							saveDataWriter.Write(PlayerProfile.QUEST_STATS_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteBreadcrumbs(writer);
							saveDataWriter.Write(PlayerProfile.BREADCRUMBS_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteMainQuest(writer);
							saveDataWriter.Write(PlayerProfile.MAINQUEST_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteMissions(writer);
							saveDataWriter.Write(PlayerProfile.MISSIONS_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteShards(writer);
							saveDataWriter.Write(PlayerProfile.SHARD_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WritePotions(writer);
							saveDataWriter.Write(PlayerProfile.POTIONS_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteGameFeatures(writer);
							saveDataWriter.Write(PlayerProfile.GAME_FEATURES_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteWaypoints(writer);
							saveDataWriter.Write(PlayerProfile.WAYPOINTS_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteSurveySettings(writer);
							saveDataWriter.Write(PlayerProfile.SURVEY_SETTINGS_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteGpgsAchievements(writer);
							saveDataWriter.Write(PlayerProfile.GPGS_ACHIEVEMENTS);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter writer = new BinaryWriter(ms);
							WriteIAP(writer);
							saveDataWriter.Write(PlayerProfile.IAP_CHUNK_SIGNATURE);
							saveDataWriter.Write((int)ms.Length);
							ms.WriteTo(saveDataMem);
						}

						// The header count is the fixed FILE_CHUNK_COUNT, so adding or removing a
						// block above means changing that constant too.
						return saveDataMem.ToArray();
					}
				}
				catch (Exception e)
				{
					Log.Error("Error saving player profile \"{0}\".\n{1}".Populate(this.filename, e.Message));
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the header, then hands each chunk to its reader according to its signature. Each
		/// reader must consume exactly the bytes its writer produced, because the next chunk header
		/// is read from wherever the reader stops. Chunks may arrive in any order. Any exception
		/// marks the profile Invalid, and fields already read keep the values just assigned.
		/// </summary>
		private void LoadProfileData(byte[] profileData)
		{
			try
			{
				using (MemoryStream ms = new MemoryStream(profileData))
				{
					BinaryReader reader = new BinaryReader(ms);
					string signature = reader.ReadString();
					if (signature != PlayerProfile.FILE_SIGNATURE)
					{
						throw new IOException("Wrong file signature: " + signature);
					}
					
					int version = reader.ReadInt32();
					// Example: a file stamped 3 against VERSION 2 stops here with state
					// RequiresNewerVersion and no data store; a file stamped 1 or 2 carries on.
					if (version > PlayerProfile.VERSION)
					{
						state = ProfileState.RequiresNewerVersion;
						Log.Error("Player profile \"{0}\" was saved by a newer version. (File version: {1}, Build save version: {2})".Populate(this.filename, version, PlayerProfile.VERSION));
						return;
					}

					int chunkCount = reader.ReadInt32();
					for (int i = 0; i < chunkCount; ++i)
					{
						string chunkSignature = reader.ReadString();
						int chunkSize = reader.ReadInt32();
						if (chunkSignature == PlayerProfile.DATA_STORE_CHUNK_SIGNATURE)
						{
							// The store reads from ms directly, starting at the position the
							// reader has reached.
							this.dataStore = DataStore<DataKey>.ReadFrom(ms, _defaults, (x) => (int)x);
						}
						else if (chunkSignature == PlayerProfile.QUEST_STATS_CHUNK_SIGNATURE)
						{
							ReadQuestStats(reader);
						}
						else if (chunkSignature == PlayerProfile.BREADCRUMBS_CHUNK_SIGNATURE)
						{
							ReadBreadcrumbs(reader);
						}
						else if (chunkSignature == PlayerProfile.MAINQUEST_CHUNK_SIGNATURE)
						{
							ReadMainQuest(reader);
						}
						else if (chunkSignature == PlayerProfile.MISSIONS_CHUNK_SIGNATURE)
						{
							ReadMissions(reader);
						}
						else if (chunkSignature == PlayerProfile.SHARD_CHUNK_SIGNATURE)
						{
							ReadShards(reader);
						}
						else if (chunkSignature == PlayerProfile.POTIONS_CHUNK_SIGNATURE)
						{
							ReadPotions(reader);
						}
						else if (chunkSignature == PlayerProfile.GAME_FEATURES_CHUNK_SIGNATURE)
						{
							ReadGameFeatures(reader);
						}
						else if (chunkSignature == PlayerProfile.WAYPOINTS_CHUNK_SIGNATURE)
						{
							ReadWaypoints(reader);
						}
						else if (chunkSignature == PlayerProfile.SURVEY_SETTINGS_CHUNK_SIGNATURE)
						{
							ReadSurveySettings(reader);
						}
						else if (chunkSignature == PlayerProfile.GPGS_ACHIEVEMENTS)
						{
							ReadGpgsAchievements(reader);
						}
						else if (chunkSignature == PlayerProfile.IAP_CHUNK_SIGNATURE)
						{
							ReadIAP(reader);
						}
						else
						{
							// Unknown chunks are stepped over using their length, so files with
							// extra chunk kinds still load.
							ms.Position += chunkSize;
						}
					}

					// Keeps dataStore non-null when no data-store chunk was present. It is read
					// from the stream's current position with the same defaults.
					if (dataStore == null)
					{
						dataStore = DataStore<DataKey>.ReadFrom(ms, _defaults, (x) => (int)x);
					}
					// Must follow the chunk loop, because the cached earn-rate timer is copied out
					// of the store that was just loaded.
					LoadCachedValuesFromDataStore();

					state = ProfileState.Valid;
				}
			}
			catch (Exception e)
			{
				Log.Error("There was an error loading player profile \"{0}\".\n{1}".Populate(this.filename, e));
				this.state = ProfileState.Invalid;
			}
		}
		
		/// <summary>
		/// Load game save data settings
		/// </summary>
		private void LoadGameSaveDataSettings()
		{
			// When the asset is absent, _gameSaveDataSettings stays unset and _allowSaveGame keeps
			// its value.
			var gameSaveDataSettingsResource = Resources.Load("Data/GameSaveDataSettings");

			if(gameSaveDataSettingsResource != null)
			{
				_gameSaveDataSettings = (GameSaveDataSettings)gameSaveDataSettingsResource;
				this._allowSaveGame = _gameSaveDataSettings.allowSaveGame;
			}
		}

		private void LoadTutorialState()
		{
			var featureUnlockData = Resources.Load<GameFeatureUnlockData>(Resource.GetResourcePath("GameFeatureUnlockData", Resource.Type.Data));

			if (featureUnlockData != null)
			{
				// Example: with tutorialsOn false, the new profile starts with TutorialCompleted
				// true, so no tutorial is pending.
				dataStore.SetValue<bool>(DataKey.TutorialCompleted, !featureUnlockData.tutorialsOn);
			}
		}

		/// <summary>
		/// Builds a new player's profile. Settings are loaded first because their start zone
		/// overrides the HeroZone default from the table; the tutorial flag then comes from the
		/// feature unlock data.
		/// </summary>
		private void LoadDefault()
		{
			LoadGameSaveDataSettings();
			this.dataStore = new DataStore<DataKey>(_defaults, (x) => (int)x);
			this.dataStore.SetValue<Zone.ZoneId>(DataKey.HeroZone, _gameSaveDataSettings.defaultStartZone);
			
			LoadTutorialState();
		}

		/// <summary>
		/// Writes only when the store or a setter-marked field has changed since the last clean
		/// save.
		/// </summary>
		public void SaveIfDirty()
		{
			if (this.isDirty)
			{
				this.SaveToFile();
			}
		}

		/// <summary>
		/// The editor keeps saves under Unity's persistent data path, and builds use the device
		/// utility's user data folder. Backups live in the same folder.
		/// </summary>
		public static string GetSaveDataFolder()
		{
			if (Application.isEditor)
			{
				return Application.persistentDataPath;
			}

			return DeviceUtility.GetUserDataPath();
		}

		public string GetSaveDataFullPath()
		{
			return System.IO.Path.Combine(GetSaveDataFolder(), filename);
		}

		public string facebookID {
			get {
				return dataStore.GetValue<string>(DataKey.FacebookID);
			}
		}

		/// <summary>
		/// True when no ID is stored yet or the same ID is offered again. For example, a stored
		/// empty ID accepts any ID, while a stored "A" accepts only "A".
		/// </summary>
		public bool CanUseFacebookID(string prospectiveID)
		{
			return string.IsNullOrEmpty(this.facebookID) || this.facebookID == prospectiveID;
		}

		/// <summary>
		/// On success the profile is saved at once rather than waiting for SaveIfDirty. A mismatch
		/// leaves the stored ID untouched and returns false.
		/// </summary>
		public bool BindToFacebookID(string prospectiveID)
		{
			if (CanUseFacebookID(prospectiveID))
			{
				dataStore.SetValue<string>(DataKey.FacebookID, prospectiveID);
				this.SaveToFile();
				return true;
			}
			else
			{
				Log.Error("Cannot bind to Facebook ID {0}. Current Facebook ID is {1}.".Populate(prospectiveID, this.facebookID));
				return false;
			}
		}

		/// <summary>
		/// Pushes field-held values into the store; SaveToFile calls this before serialising.
		/// </summary>
		private void SaveCachedValuesToDataStore()
		{
			SaveEarnRateEventCurrentGameTimeToDataStore();
		}

		/// <summary>
		/// Pulls those values back after a load, the reverse of SaveCachedValuesToDataStore.
		/// </summary>
		private void LoadCachedValuesFromDataStore()
		{
			LoadEarnRateEventCurrentGameTimeToDataStore();
		}

		/// <summary>
		/// Stored total only; up to THRESHOLD_TO_SAVE_TIME seconds still waiting in _playedTime are
		/// not included.
		/// </summary>
		public float playedTime {
			get {
				return dataStore.GetValue<float>(DataKey.PlayedTime);
			}
		}

		/// <summary>
		/// Counts from FirstStartGameDateTime and truncates, e.g. 50.9 hours gives 50.
		/// </summary>
		public int hoursSinceInstall
		{
			get
			{
				System.DateTime installTime = dataStore.GetValue<System.DateTime>(DataKey.FirstStartGameDateTime);
				return (int)(System.DateTime.UtcNow - installTime).TotalHours;
			}
		}

		public void SetInterstitialWatchedTime()
		{
			dataStore.SetValue<System.DateTime>(DataKey.LastShowedInterstitial, System.DateTime.UtcNow);
		}

		/// <summary>
		/// Truncated minutes since SetInterstitialWatchedTime. With the MinValue default, before
		/// any interstitial has been shown, the result is very large.
		/// </summary>
		public int minutesSinceLastInterstitial
		{
			get
			{
				System.DateTime time = dataStore.GetValue<System.DateTime>(DataKey.LastShowedInterstitial);
				return (int)(System.DateTime.UtcNow - time).TotalMinutes;
			}
		}

		private void SaveEarnRateEventCurrentGameTimeToDataStore()
		{
			dataStore.SetValue(DataKey.EarnRateEventCurrentGameTime, _earnRateEventCurrentGameTime);
		}

		private void LoadEarnRateEventCurrentGameTimeToDataStore()
		{
			_earnRateEventCurrentGameTime = dataStore.GetValue<float>(DataKey.EarnRateEventCurrentGameTime);
		}

		public float GetEarnRateEventCurrentTime()
		{
			return _earnRateEventCurrentGameTime;
		}

		/// <summary>
		/// Resets only the cached copy; the stored value changes at the next save.
		/// </summary>
		public void ResetEarnRateEventCurrentTime()
		{
			_earnRateEventCurrentGameTime = 0;
		}

		public void IncrementEarnRateEventCurrentTime(float delta)
		{
			_earnRateEventCurrentGameTime += delta;
		}

		public string statisticsStorageData {
			get {
				return dataStore.GetValue<string>(DataKey.StatisticsStorageData);
			}
			set {
				dataStore.SetValue<string>(DataKey.StatisticsStorageData, value);
			}
		}

		/// <summary>
		/// The first read of an empty ID creates a GUID and stores it. This getter can therefore
		/// change the store, and later reads return the same ID.
		/// </summary>
		public string statisticsPlayerId {
			get {
				string playerId = dataStore.GetValue<string>(DataKey.StatisticsPlayerId);
				
				if(string.IsNullOrEmpty(playerId))
				{
					playerId = Guid.NewGuid().ToString();
					dataStore.SetValue(DataKey.StatisticsPlayerId, playerId);
				}
				return playerId;
			}
		}

		public int totalAmountOfMainQuestObjCompleted {
			get {
				return dataStore.GetValue<int>(DataKey.TotalAmountOfMainQuestObjCompleted);
			}
			set {
				dataStore.SetValue(DataKey.TotalAmountOfMainQuestObjCompleted, value);
			}
		}

		/// <summary>
		/// Combines the store's own change tracking with _dirty, which covers field-held state set
		/// through properties or MakeDirty.
		/// </summary>
		private bool isDirty {
			get {
				return dataStore.isDirty || _dirty;
			}
		}

		/// <summary>
		/// Call after changing field-held data in place, such as a public list, so that SaveIfDirty
		/// will write it.
		/// </summary>
		public void MakeDirty()
		{
			_dirty = true;
		}
		
		/// <summary>
		/// Example: calls with 0.4, 0.4 and 0.4 leave 0.8 pending after the first two. The third
		/// makes 1.2, which passes the one-second threshold, so 1.2 is added to PlayedTime and the
		/// pending sum is cleared. Amounts at or below the threshold stay only in memory until it
		/// is passed.
		/// </summary>
		public void IncrementPlayTime(float delta)
		{
			_playedTime += delta;
			if (_playedTime > THRESHOLD_TO_SAVE_TIME) {
				dataStore.SetValue(DataKey.PlayedTime, dataStore.GetValue<float>(DataKey.PlayedTime) + _playedTime);
				_playedTime = 0;
			}
		}
		/// <summary>
		/// Breadcrumbs chunk: the entry count, then each event type as an int followed by its
		/// count.
		/// </summary>
		private void WriteBreadcrumbs(BinaryWriter writer)
		{
			writer.Write(breadcrumbEventCounts.Count);
			foreach (KeyValuePair<GameEventType, int> breadcrumb in breadcrumbEventCounts)
			{
				writer.Write((int)breadcrumb.Key);
				writer.Write(breadcrumb.Value);
			}
		}

		/// <summary>
		/// Replaces the dictionary. A key that appears twice in the data makes Add throw, which
		/// fails the whole load.
		/// </summary>
		private void ReadBreadcrumbs(BinaryReader reader)
		{
			int count = reader.ReadInt32();
			this.breadcrumbEventCounts = new Dictionary<GameEventType, int>(count);
			for (int i = 0; i < count; i++)
			{
				int key = reader.ReadInt32();
				int value = reader.ReadInt32();
				breadcrumbEventCounts.Add((GameEventType)key, value);
			}
		}

		/// <summary>
		/// Quest-stats chunk: the dictionary is turned into a list of pairs, serialised with
		/// BinaryFormatter, and written as an inner length followed by the bytes.
		/// </summary>
		private void WriteQuestStats(BinaryWriter writer)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				List<KeyValuePair<Stat, int>> serializeableQS = this.gameStats.ToKeyValueList();
				formatter.Serialize(ms, serializeableQS);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}
		/// <summary>
		/// Save chunks hold only the game's own types, Unity value types, and the core library's
		/// primitives, strings, dates and generic collections of these; a modified file naming any
		/// other type is refused.
		/// </summary>
		private sealed class SaveDataBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the type named in the stream and returns it only if IsAllowed accepts it.
			/// An unresolved or refused type stops deserialisation with a SerializationException,
			/// which the load turns into an Invalid state.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Unexpected type in save data: " + typeName);
				}
				return type;
			}

			/// <summary>
			/// Arrays are judged by their element type and generic types by every argument,
			/// recursively; delegates are always refused. Example: List&lt;KeyValuePair&lt;Stat,
			/// int&gt;&gt; passes when Stat does, since List and KeyValuePair sit in
			/// System.Collections.Generic and int is primitive, while Func&lt;int&gt; fails as a
			/// delegate.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray)
					return IsAllowed(type.GetElementType());
				if (typeof(Delegate).IsAssignableFrom(type) || (type.IsGenericType && !type.GetGenericArguments().All(IsAllowed)))
					return false;
				return type.Assembly == typeof(PlayerProfile).Assembly || (type.Namespace == "UnityEngine" && type.IsValueType)
					|| type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan)
					|| type.Namespace == "System.Collections.Generic";
			}
		}

		/// <summary>
		/// Reads the inner length and bytes written by WriteQuestStats. A null result is logged and
		/// leaves an empty dictionary.
		/// </summary>
		private void ReadQuestStats(BinaryReader reader)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new SaveDataBinder();
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				object deserialized = formatter.Deserialize(ms);
				if (deserialized == null)
				{
					Log.Error("Game stats KV list deserialized as null"); 
					this.gameStats = new Dictionary<Stat, int>();
				}
				else
				{
					List<KeyValuePair<Stat, int>> serializeableQS = deserialized as List<KeyValuePair<Stat, int>>;
					this.gameStats = serializeableQS.ToDictionary();
				}
			}
		}

		/// <summary>
		/// Reads back what SetHeroPlacement stored; flipped is set for a placement inside a dungeon.
		/// False when no placement was ever stored (the zone is still filled in).
		/// </summary>
		public bool GetHeroPlacement(out Vector3 position, out Quaternion rotation, out Zone.ZoneId zoneId, out bool flipped)
		{
			HeroPlacement placement = dataStore.GetValue<HeroPlacement>(DataKey.HeroPlacement);
			zoneId = dataStore.GetValue<Zone.ZoneId>(DataKey.HeroZone);
			position = new Vector3(dataStore.GetArrayValue<float>(DataKey.HeroPosition, 0), dataStore.GetArrayValue<float>(DataKey.HeroPosition, 1), dataStore.GetArrayValue<float>(DataKey.HeroPosition, 2));
			rotation = new Quaternion(dataStore.GetArrayValue<float>(DataKey.HeroRotation, 0), dataStore.GetArrayValue<float>(DataKey.HeroRotation, 1), dataStore.GetArrayValue<float>(DataKey.HeroRotation, 2), dataStore.GetArrayValue<float>(DataKey.HeroRotation, 3));
			flipped = placement == HeroPlacement.Dungeon;
			// The default rotation array is all zeros, which no saved rotation can be.
			return placement != HeroPlacement.None && (rotation.x != 0f || rotation.y != 0f || rotation.z != 0f || rotation.w != 0f);
		}

		/// <summary>
		/// Stores the placement kind, the zone, and the position and rotation components in fixed
		/// array slots (x, y, z, then x, y, z, w) that GetHeroPlacement reads back.
		/// </summary>
		public void SetHeroPlacement(Vector3 position, Quaternion rotation, Zone.ZoneId zoneId, bool insideDungeon = false)
		{
			dataStore.SetValue<HeroPlacement>(DataKey.HeroPlacement, insideDungeon ? HeroPlacement.Dungeon : HeroPlacement.Zone);
			dataStore.SetValue<Zone.ZoneId>(DataKey.HeroZone, zoneId);
			dataStore.SetArrayValue<float>(DataKey.HeroPosition, 0, position.x);
			dataStore.SetArrayValue<float>(DataKey.HeroPosition, 1, position.y);
			dataStore.SetArrayValue<float>(DataKey.HeroPosition, 2, position.z);
			dataStore.SetArrayValue<float>(DataKey.HeroRotation, 0, rotation.x);
			dataStore.SetArrayValue<float>(DataKey.HeroRotation, 1, rotation.y);
			dataStore.SetArrayValue<float>(DataKey.HeroRotation, 2, rotation.z);
			dataStore.SetArrayValue<float>(DataKey.HeroRotation, 3, rotation.w);
		}

		/// <summary>
		/// Setting a new quest marks the profile dirty; changing the quest object itself does not.
		/// </summary>
		public MainQuest mainQuest {
			get {
				return _mainQuest;
			}
			set {
				_mainQuest = value;
				MakeDirty();
			}
		}
		/// <summary>
		/// Main-quest chunk: a presence flag, then the quest's length and bytes if it exists, then
		/// the guardian relic pieces as length and bytes, which are always written.
		/// </summary>
		private void WriteMainQuest(BinaryWriter writer)
		{
			bool hasMainQuest = _mainQuest != null;
			writer.Write(hasMainQuest);
			if (hasMainQuest)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(ms, _mainQuest);
					byte[] data = ms.ToArray();
					writer.Write(data.Length);
					writer.Write(data);
				}
			}

			using (MemoryStream ms = new MemoryStream())
			{
				List<KeyValuePair<string, List<Relic.Piece>>> serializeableQS = this.guardianRelicPieces.ToKeyValueList();
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(ms, serializeableQS);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}
		/// <summary>
		/// Must read in the writer's order: the flag, the optional quest blob, then the
		/// relic-pieces blob that follows either way.
		/// </summary>
		private void ReadMainQuest(BinaryReader reader)
		{
			bool hasMainQuest = reader.ReadBoolean();
			if (hasMainQuest)
			{
				int length = reader.ReadInt32();
				byte[] data = reader.ReadBytes(length);
				using (MemoryStream ms = new MemoryStream(data))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new SaveDataBinder();
					_mainQuest = formatter.Deserialize(ms) as MainQuest;
				}
			}
			else
			{
				_mainQuest = null;
			}

			int relicPiecesLength = reader.ReadInt32();
			byte[] relicPiecesData = reader.ReadBytes(relicPiecesLength);
			using (MemoryStream ms = new MemoryStream(relicPiecesData))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new SaveDataBinder();
				List<KeyValuePair<string, List<Relic.Piece>>> serializeableQS = formatter.Deserialize(ms) as List<KeyValuePair<string, List<Relic.Piece>>>;
				this.guardianRelicPieces = serializeableQS.ToDictionary();
			}
		}

		/// <summary>
		/// Created on first read, so it never returns null and a survey-settings blob is always
		/// written.
		/// </summary>
		public SurveySettings surveySettings
		{
			get
			{
				return _surveySettings ?? (_surveySettings = new SurveySettings());
			}
		}

		private void WriteSurveySettings(BinaryWriter writer)
		{
			if (surveySettings != null)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(ms, surveySettings);
					byte[] data = ms.ToArray();
					writer.Write(data.Length);
					writer.Write(data);
				}
			}
		}

		/// <summary>
		/// Reads one length and blob. A blob of another type leaves _surveySettings null, and the
		/// next read of surveySettings creates a new one.
		/// </summary>
		private void ReadSurveySettings(BinaryReader reader)
		{
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new SaveDataBinder();
				_surveySettings = formatter.Deserialize(ms) as SurveySettings;
			}
		}

		#region Missions

		public Mission easyMission {
			get {
				return _easyMission;
			}
			set {
				_easyMission = value;
				MakeDirty();
			}
		}

		public Mission hardMission {
			get {
				return _hardMission;
			}
			set {
				_hardMission = value;
				MakeDirty();
			}
		}

		public Mission epicMission {
			get {
				return _epicMission;
			}
			set {
				_epicMission = value;
				MakeDirty();
			}
		}

		/// <summary>
		/// Missions chunk: easy, hard and epic in this fixed order, each as a presence flag
		/// followed by an optional length and blob.
		/// </summary>
		private void WriteMissions(BinaryWriter writer)
		{
			WriteMission(easyMission, writer);
			WriteMission(hardMission, writer);
			WriteMission(epicMission, writer);
		}

		private void WriteMission(Mission mission, BinaryWriter writer)
		{
			bool hasMissions = mission != null;
			writer.Write(hasMissions);
			if (hasMissions)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(ms, mission);
					byte[] data = ms.ToArray();
					writer.Write(data.Length);
					writer.Write(data);
				}
			}
		}

		private void ReadMissions(BinaryReader reader)
		{
			_easyMission = ReadMission(reader);
			_hardMission = ReadMission(reader);
			_epicMission = ReadMission(reader);
		}

		/// <summary>
		/// A false flag means the slot was empty when saved; it returns null without reading
		/// further.
		/// </summary>
		private Mission ReadMission(BinaryReader reader)
		{
			bool hasMainQuest = reader.ReadBoolean();
			if (hasMainQuest)
			{
				int length = reader.ReadInt32();
				byte[] data = reader.ReadBytes(length);
				using (MemoryStream ms = new MemoryStream(data))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new SaveDataBinder();
					return formatter.Deserialize(ms) as Mission;
				}
			}

			return null;
		}

		#endregion

		#region GPGS Achievements

		/// <summary>
		/// Created empty on first read, so writing always finds a list.
		/// </summary>
		public List<GPGSAchievement> gpgsAchievements
		{
			get
			{
				if (_gpgsAchievements != null)
				{
					return _gpgsAchievements;
				}
				return _gpgsAchievements = new List<GPGSAchievement>();
			}

			set
			{
				_gpgsAchievements = value;
				MakeDirty();
			}
		}

		/// <summary>
		/// Reads one length and blob and assigns the field directly, bypassing the setter, so
		/// loading does not mark the profile dirty; the other readers work the same way.
		/// </summary>
		private void ReadGpgsAchievements(BinaryReader reader)
		{
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new SaveDataBinder();
				_gpgsAchievements = formatter.Deserialize(ms) as List<GPGSAchievement>;
			}
		}

		/// <summary>
		/// Serialises the field after the getter has made sure it exists.
		/// </summary>
		private void WriteGpgsAchievements(BinaryWriter writer)
		{
			if (gpgsAchievements != null)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(ms, _gpgsAchievements);
					byte[] data = ms.ToArray();
					writer.Write(data.Length);
					writer.Write(data);
				}
			}
		}

		#endregion

		#region Shards

		/// <summary>
		/// Socket setters mark the profile dirty, since sockets are saved in the shards chunk
		/// rather than in the store.
		/// </summary>
		public ShardManager.SocketTuple heroicSocket {
			get {
				return _heroicSocket;
			}
			set {
				_heroicSocket = value;
				MakeDirty();
			}
		}

		public ShardManager.SocketTuple potionSocket {
			get {
				return _potionSocket;
			}
			set {
				_potionSocket = value;
				MakeDirty();
			}
		}

		public ShardManager.SocketTuple wrathSocket {
			get {
				return _wrathSocket;
			}
			set {
				_wrathSocket = value;
				MakeDirty();
			}
		}

		/// <summary>
		/// Shards chunk: four length-prefixed blobs in the order inventory, heroic, potion, wrath;
		/// ReadShards expects the same order.
		/// </summary>
		private void WriteShards(BinaryWriter writer)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, shardInventory);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, _heroicSocket);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, _potionSocket);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, _wrathSocket);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}
		/// <summary>
		/// One formatter with the restricting binder is reused for all four blobs.
		/// </summary>
		private void ReadShards(BinaryReader reader)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new SaveDataBinder();
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				shardInventory = formatter.Deserialize(ms) as List<Shard>;
			}
			length = reader.ReadInt32();
			data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				_heroicSocket = formatter.Deserialize(ms) as ShardManager.SocketTuple;
			}
			length = reader.ReadInt32();
			data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				_potionSocket = formatter.Deserialize(ms) as ShardManager.SocketTuple;
			}
			length = reader.ReadInt32();
			data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				_wrathSocket = formatter.Deserialize(ms) as ShardManager.SocketTuple;
			}
		}
		#endregion

		#region Potions

		public bool isBrewingPotions {
			get {
				return _isBrewingPotions;
			}
			set {
				_isBrewingPotions = value;
				MakeDirty();
			}
		}

		/// <summary>
		/// Potions chunk: the brewing flag, then the potion list as length and blob.
		/// </summary>
		private void WritePotions(System.IO.BinaryWriter writer)
		{
			writer.Write(_isBrewingPotions);
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, potions);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}

		private void ReadPotions(System.IO.BinaryReader reader)
		{
			_isBrewingPotions = reader.ReadBoolean();
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new SaveDataBinder();
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				potions = formatter.Deserialize(ms) as List<Potion>;
			}
		}
		#endregion

		#region IAP
		/// <summary>
		/// IAP chunk: the revalidation queue, then the late-validated product IDs, each as length
		/// and blob.
		/// </summary>
		private void WriteIAP(System.IO.BinaryWriter writer)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, iapRevalidationQueue);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, lateValidatedProductIDs);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}

		private void ReadIAP(System.IO.BinaryReader reader)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new SaveDataBinder();
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				iapRevalidationQueue = formatter.Deserialize(ms) as List<RevalidationRequest>;
			}
			length = reader.ReadInt32();
			data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				lateValidatedProductIDs = formatter.Deserialize(ms) as List<string>;
			}
		}
		#endregion

		#region tutorials

		/// <summary>
		/// The tutorial values read and write the data store directly, so they are saved in its
		/// chunk.
		/// </summary>
		public TutorialManager.TutorialId currentTutorialId {
			get {
				return dataStore.GetValue<TutorialManager.TutorialId>(DataKey.CurrentTutorialId);
			}
			set {
				dataStore.SetValue<TutorialManager.TutorialId>(DataKey.CurrentTutorialId, value);
			}
		}

		public bool isTutorialOver {
			get {
				return dataStore.GetValue<bool>(DataKey.TutorialCompleted);
			}
			set {
				dataStore.SetValue<bool>(DataKey.TutorialCompleted, value);
			}
		}

		public bool shouldLoadFromSavedGame {
			get {
				return dataStore.GetValue<bool>(DataKey.LoadTutorialFromSavedGame);
			}
			set {
				dataStore.SetValue<bool>(DataKey.LoadTutorialFromSavedGame, value);
			}
		}

		#endregion

		#region Game Features

		/// <summary>
		/// Game-features chunk: one length-prefixed blob holding the feature list.
		/// </summary>
		private void WriteGameFeatures(System.IO.BinaryWriter writer)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(ms, gameFeatures);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}
		
		private void ReadGameFeatures(System.IO.BinaryReader reader)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new SaveDataBinder();
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				gameFeatures = formatter.Deserialize(ms) as List<GameFeature>;
			}
		}

		/// <summary>
		/// Waypoints chunk: activated IDs, then discovered IDs, each as length and blob.
		/// </summary>
		private void WriteWaypoints(System.IO.BinaryWriter writer)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, activatedWaypoints);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
			
			using (MemoryStream ms = new MemoryStream())
			{
				formatter.Serialize(ms, discoveredWaypoints);
				byte[] data = ms.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}

		private void ReadWaypoints(System.IO.BinaryReader reader)
		{
			int length = reader.ReadInt32();
			byte[] data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new SaveDataBinder();
				activatedWaypoints = formatter.Deserialize(ms) as List<string>;
			}
			
			length = reader.ReadInt32();
			data = reader.ReadBytes(length);
			using (MemoryStream ms = new MemoryStream(data))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new SaveDataBinder();
				discoveredWaypoints = formatter.Deserialize(ms) as List<string>;
			}
		}

		/// <summary>
		/// Saved like the other field-held lists, and replaced wholesale by the readers above.
		/// </summary>
		public List<GameFeature> gameFeatures = new List<GameFeature>();
		public List<string> activatedWaypoints = new List<string>();
		public List<string> discoveredWaypoints = new List<string>();
		#endregion

		/// <summary>
		/// Forwards to the current data store; handlers are registered per DataKey.
		/// </summary>
		public void AddChangedHandler(DataKey key, System.Action<DataKey> handler)
		{
			this.dataStore.AddChangedHandler(key, handler);
		}

		public void RemoveChangedHandler(DataKey key, System.Action<DataKey> handler)
		{
			this.dataStore.RemoveChangedHandler(key, handler);
		}

		/// <summary>
		/// Example: suffix 3 gives the save folder combined with saved_game-backup-3.
		/// </summary>
		private static string GetBackupFilename(int numericalSuffix)
		{
			return System.IO.Path.Combine(PlayerProfile.GetSaveDataFolder(), PlayerProfile.LOCAL_SAVE_NAME + "-backup-" + numericalSuffix);
		}

		/// <summary>
		/// Moves the local save to a backup name, which leaves no local save behind. Suffixes are
		/// tried from 1 upward and the first free one is used. If 1 through MAX_BACKUPS all exist,
		/// the loop stops at MAX_BACKUPS and that backup is replaced. Example: with -1 and -2
		/// present the file becomes -3; with -1 to -4 present it replaces -4.
		/// </summary>
		public static bool BackupAndDeleteLocal()
		{
			// Figure out a suffix for the file renaming.
			int suffix = 1;
			while(File.Exists(GetBackupFilename(suffix)))
			{
				++suffix;
				if(suffix > MAX_BACKUPS)
				{
					suffix = MAX_BACKUPS;
					break;
				}
			}

			// Always the fixed LOCAL_SAVE_NAME rather than an instance's filename, since the
			// method is static.
			var source = Path.Combine(PlayerProfile.GetSaveDataFolder(), PlayerProfile.LOCAL_SAVE_NAME);
			var destination =  GetBackupFilename(suffix);

			try
			{
				// File.Move does not overwrite, so an existing target is deleted first. A missing
				// source makes Move throw, and the method returns false.
				if(File.Exists(destination))
				{
					File.Delete(destination);
				}
				File.Move(source, destination);
			}
			catch(Exception e)
			{
				Log.Error("Exception while trying to backup the player profile: {0}".Populate(e.Message));

				return false;
			}

			return true;
		}
	}
}
