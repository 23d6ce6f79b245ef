// Stand-in for the game's cloud save server: each signed-in player has named items (data, data
// version and a revision that changes on every upload). An upload is accepted when it names the
// item's current revision (none for a new item) and refused as a conflict otherwise. Everything is
// kept in memory for the run; nothing goes over the network.
using System;
using System.Collections.Generic;

namespace GameBackend
{
	public enum CloudSaveResult
	{
		Ok,
		Unauthorized,
		NotFound,
		Conflict
	}

	public sealed class CloudSaveEntry
	{
		public string name;
		public string revision;
		public int dataVersion;
		public byte[] data;

		internal CloudSaveEntry Copy()
		{
			return new CloudSaveEntry { name = name, revision = revision, dataVersion = dataVersion, data = (byte[])data.Clone() };
		}
	}

	public static class CloudSaveService
	{
		private static readonly Dictionary<string, Dictionary<string, CloudSaveEntry>> s_Items =
			new Dictionary<string, Dictionary<string, CloudSaveEntry>>();
		private static long s_NextRevision = 1;

		public static CloudSaveResult List(string sessionToken, out List<CloudSaveEntry> entries)
		{
			entries = new List<CloudSaveEntry>();
			Dictionary<string, CloudSaveEntry> items;
			if (!ItemsOf(sessionToken, out items))
			{
				return CloudSaveResult.Unauthorized;
			}
			foreach (CloudSaveEntry entry in items.Values)
			{
				entries.Add(entry.Copy());
			}
			return CloudSaveResult.Ok;
		}

		public static CloudSaveResult Get(string sessionToken, string name, out CloudSaveEntry entry)
		{
			entry = null;
			Dictionary<string, CloudSaveEntry> items;
			if (!ItemsOf(sessionToken, out items))
			{
				return CloudSaveResult.Unauthorized;
			}
			CloudSaveEntry stored;
			if (!items.TryGetValue(name, out stored))
			{
				return CloudSaveResult.NotFound;
			}
			entry = stored.Copy();
			return CloudSaveResult.Ok;
		}

		public static CloudSaveResult Put(string sessionToken, string name, byte[] data, int dataVersion, string baseRevision, out string newRevision)
		{
			newRevision = null;
			Dictionary<string, CloudSaveEntry> items;
			if (!ItemsOf(sessionToken, out items))
			{
				return CloudSaveResult.Unauthorized;
			}
			CloudSaveEntry stored;
			string current = items.TryGetValue(name, out stored) ? stored.revision : null;
			if (current != baseRevision)
			{
				return CloudSaveResult.Conflict;
			}
			newRevision = (s_NextRevision++).ToString();
			items[name] = new CloudSaveEntry { name = name, revision = newRevision, dataVersion = dataVersion, data = (byte[])(data ?? new byte[0]).Clone() };
			return CloudSaveResult.Ok;
		}

		private static bool ItemsOf(string sessionToken, out Dictionary<string, CloudSaveEntry> items)
		{
			items = null;
			string playerId = AuthService.ResolveSession(sessionToken);
			if (playerId == null)
			{
				return false;
			}
			if (!s_Items.TryGetValue(playerId, out items))
			{
				items = new Dictionary<string, CloudSaveEntry>();
				s_Items[playerId] = items;
			}
			return true;
		}
	}
}
