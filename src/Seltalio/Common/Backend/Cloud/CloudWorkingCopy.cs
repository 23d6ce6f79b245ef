using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GameBackend;
using Newtonsoft.Json;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.Common.Backend.Cloud
{
	/// <summary>
	/// The local copy of the player's cloud items, kept in a folder (an index plus one data file an
	/// item) and synchronized with the cloud server. Saving marks an item modified; a sync uploads
	/// modified items whose server revision has not moved, downloads items changed only on the
	/// server, and hands the items changed on both sides to the caller as conflicts. Each data file
	/// is signed with the secret, and an item whose file does not match its signature is dropped.
	/// </summary>
	public class CloudWorkingCopy
	{
		private const string INDEX_FILE = "index.json";

		private class Entry
		{
			public string name;
			public string revision;
			public int dataVersion;
			public bool modified;
			public string signature;
		}

		private class Index
		{
			public List<Entry> entries = new List<Entry>();
		}

		private sealed class Item : ICloudItem
		{
			private readonly byte[] _data;

			public Item(string revision, int dataVersion, byte[] data)
			{
				this.revision = revision;
				this.dataVersion = dataVersion;
				_data = data;
			}

			public string revision { get; private set; }

			public int dataVersion { get; private set; }

			public byte[] GetBytes()
			{
				return (byte[])_data.Clone();
			}
		}

		private enum Resolution
		{
			None,
			Mine,
			Theirs
		}

		private sealed class Conflict : ICloudConflict
		{
			public Conflict(string name, CloudSaveEntry server)
			{
				this.name = name;
				this.server = server;
				theirs = new Item(server.revision, server.dataVersion, server.data);
			}

			public string name { get; private set; }

			public ICloudItem theirs { get; private set; }

			public CloudSaveEntry server { get; private set; }

			public Resolution resolution { get; private set; }

			public void ResolveUsingMine()
			{
				resolution = Resolution.Mine;
			}

			public void ResolveUsingTheirs()
			{
				resolution = Resolution.Theirs;
			}
		}

		private readonly string _folder;
		private readonly CloudServer _server;
		private readonly byte[] _key;
		private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();
		private bool _syncing;
		private bool _aborted;

		public CloudWorkingCopy(int dataVersion, string localPath, CloudServer server, string secret)
		{
			_folder = localPath;
			_server = server;
			_key = Encoding.UTF8.GetBytes(secret ?? string.Empty);
			LoadIndex();
		}

		/// <summary>
		/// Null when the copy has no item of that name.
		/// </summary>
		public ICloudItem GetItem(string name)
		{
			Entry entry;
			if (!_entries.TryGetValue(name, out entry))
			{
				return null;
			}
			byte[] data = ReadData(entry);
			return data == null ? null : new Item(entry.revision, entry.dataVersion, data);
		}

		/// <summary>
		/// Stores the item here; the next sync uploads it.
		/// </summary>
		public void SaveItem(string name, byte[] data, string metadata, int dataVersion)
		{
			Entry entry;
			if (!_entries.TryGetValue(name, out entry))
			{
				entry = new Entry { name = name };
				_entries[name] = entry;
			}
			entry.dataVersion = dataVersion;
			entry.modified = true;
			WriteData(entry, data ?? new byte[0]);
			SaveIndex();
		}

		/// <summary>
		/// Ends the running sync unsuccessfully; items it already uploaded or downloaded stay so.
		/// </summary>
		public void Abort()
		{
			_aborted = true;
		}

		/// <summary>
		/// Syncs at once. onConflicts must resolve every conflict before it returns, or the sync
		/// fails.
		/// </summary>
		public bool Synchronize(Action<ICloudConflict[]> onConflicts)
		{
			if (_syncing)
			{
				Debug.LogError("A cloud sync is already running");
				return false;
			}
			_syncing = true;
			try
			{
				List<Conflict> conflicts;
				if (!Prepare(out conflicts))
				{
					return false;
				}
				if (conflicts.Count > 0 && onConflicts != null)
				{
					onConflicts(conflicts.ToArray());
				}
				return Finish(conflicts);
			}
			finally
			{
				_syncing = false;
			}
		}

		/// <summary>
		/// Syncs over the next frames; conflicts may be resolved later, and onFinished is told the
		/// outcome once all are resolved or the sync is aborted.
		/// </summary>
		public void SynchronizeAsync(Action<ICloudConflict[]> onConflicts, Action<bool> onFinished)
		{
			if (_syncing)
			{
				Debug.LogError("A cloud sync is already running");
				if (onFinished != null)
				{
					onFinished(false);
				}
				return;
			}
			_syncing = true;
			CoroutineUtil.StartCoroutine(SynchronizeRoutine(onConflicts, onFinished));
		}

		private IEnumerator SynchronizeRoutine(Action<ICloudConflict[]> onConflicts, Action<bool> onFinished)
		{
			yield return null;
			bool successful;
			List<Conflict> conflicts;
			try
			{
				successful = Prepare(out conflicts);
				if (successful && conflicts.Count > 0 && onConflicts != null)
				{
					onConflicts(conflicts.ToArray());
				}
			}
			catch (Exception)
			{
				_syncing = false;
				throw;
			}

			while (successful && !_aborted && conflicts.Exists(c => c.resolution == Resolution.None))
			{
				yield return null;
			}

			try
			{
				successful = successful && Finish(conflicts);
			}
			finally
			{
				_syncing = false;
			}
			if (onFinished != null)
			{
				onFinished(successful);
			}
		}

		/// <summary>
		/// Uploads, downloads and finds the conflicts. False when the server cannot be reached or
		/// refuses.
		/// </summary>
		private bool Prepare(out List<Conflict> conflicts)
		{
			_aborted = false;
			conflicts = new List<Conflict>();

			List<CloudSaveEntry> serverItems;
			Error error;
			if (!_server.List(out serverItems, out error))
			{
				Debug.LogError("Cloud sync failed: " + error.message);
				return false;
			}

			var onServer = new Dictionary<string, CloudSaveEntry>();
			foreach (CloudSaveEntry serverItem in serverItems)
			{
				onServer[serverItem.name] = serverItem;
				Entry entry;
				if (!_entries.TryGetValue(serverItem.name, out entry))
				{
					TakeServerItem(serverItem);
				}
				else if (entry.revision == serverItem.revision)
				{
					if (entry.modified && !Upload(entry, entry.revision, serverItem, conflicts))
					{
						return false;
					}
				}
				else if (!entry.modified)
				{
					TakeServerItem(serverItem);
				}
				else
				{
					conflicts.Add(new Conflict(entry.name, serverItem));
				}
			}

			foreach (Entry entry in new List<Entry>(_entries.Values))
			{
				if (!onServer.ContainsKey(entry.name) && !Upload(entry, null, null, conflicts))
				{
					return false;
				}
			}
			SaveIndex();
			return true;
		}

		/// <summary>
		/// Carries out the resolutions. False when aborted, a conflict is unresolved or an upload
		/// fails.
		/// </summary>
		private bool Finish(List<Conflict> conflicts)
		{
			if (_aborted)
			{
				return false;
			}
			foreach (Conflict conflict in conflicts)
			{
				switch (conflict.resolution)
				{
				case Resolution.Mine:
					if (!Upload(_entries[conflict.name], conflict.server.revision, null, null))
					{
						return false;
					}
					break;
				case Resolution.Theirs:
					TakeServerItem(conflict.server);
					break;
				default:
					return false;
				}
			}
			SaveIndex();
			return true;
		}

		/// <summary>
		/// Uploads the entry over baseRevision. A conflict is added to conflicts when the server
		/// has moved on and its item is known; otherwise it fails the sync.
		/// </summary>
		private bool Upload(Entry entry, string baseRevision, CloudSaveEntry serverItem, List<Conflict> conflicts)
		{
			byte[] data = ReadData(entry);
			if (data == null)
			{
				return true;
			}
			string newRevision;
			Error error;
			switch (_server.Upload(entry.name, data, entry.dataVersion, baseRevision, out newRevision, out error))
			{
			case CloudServer.UploadOutcome.Uploaded:
				entry.revision = newRevision;
				entry.modified = false;
				return true;
			case CloudServer.UploadOutcome.Conflict:
				if (serverItem != null && conflicts != null)
				{
					conflicts.Add(new Conflict(entry.name, serverItem));
					return true;
				}
				Debug.LogError("Cloud item " + entry.name + " changed on the server during the sync");
				return false;
			default:
				Debug.LogError("Cloud upload of " + entry.name + " failed: " + error.message);
				return false;
			}
		}

		private void TakeServerItem(CloudSaveEntry serverItem)
		{
			Entry entry;
			if (!_entries.TryGetValue(serverItem.name, out entry))
			{
				entry = new Entry { name = serverItem.name };
				_entries[serverItem.name] = entry;
			}
			entry.revision = serverItem.revision;
			entry.dataVersion = serverItem.dataVersion;
			entry.modified = false;
			WriteData(entry, serverItem.data ?? new byte[0]);
		}

		private string DataPath(Entry entry)
		{
			var fileName = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(entry.name))
			{
				fileName.Append(b.ToString("x2"));
			}
			return Path.Combine(_folder, fileName + ".dat");
		}

		private string Sign(Entry entry, byte[] data)
		{
			using (var hmac = new HMACSHA256(_key))
			{
				byte[] header = Encoding.UTF8.GetBytes(entry.name + "\n" + entry.dataVersion + "\n");
				var signed = new byte[header.Length + data.Length];
				Buffer.BlockCopy(header, 0, signed, 0, header.Length);
				Buffer.BlockCopy(data, 0, signed, header.Length, data.Length);
				return Convert.ToBase64String(hmac.ComputeHash(signed));
			}
		}

		private void WriteData(Entry entry, byte[] data)
		{
			Directory.CreateDirectory(_folder);
			File.WriteAllBytes(DataPath(entry), data);
			entry.signature = Sign(entry, data);
		}

		/// <summary>
		/// Null (and the item dropped) when the file is missing or does not match its signature.
		/// </summary>
		private byte[] ReadData(Entry entry)
		{
			string path = DataPath(entry);
			byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : null;
			if (data == null || Sign(entry, data) != entry.signature)
			{
				Debug.LogError("Cloud item " + entry.name + " is missing or was changed outside the game; it is dropped");
				_entries.Remove(entry.name);
				SaveIndex();
				return null;
			}
			return data;
		}

		private void LoadIndex()
		{
			string path = Path.Combine(_folder, INDEX_FILE);
			try
			{
				if (File.Exists(path))
				{
					Index index = JsonConvert.DeserializeObject<Index>(File.ReadAllText(path));
					if (index != null && index.entries != null)
					{
						foreach (Entry entry in index.entries)
						{
							if (entry != null && !string.IsNullOrEmpty(entry.name))
							{
								_entries[entry.name] = entry;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Could not read the cloud working copy: " + e.Message);
			}
		}

		private void SaveIndex()
		{
			Directory.CreateDirectory(_folder);
			var index = new Index { entries = new List<Entry>(_entries.Values) };
			File.WriteAllText(Path.Combine(_folder, INDEX_FILE), JsonConvert.SerializeObject(index, Formatting.Indented));
		}
	}
}
