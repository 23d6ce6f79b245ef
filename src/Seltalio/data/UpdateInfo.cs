/*
 * Holds app update metadata that Newtonsoft.Json fills from JSON, keyed by platform id, and looks
 * up the entry for a Unity RuntimePlatform. The indexer maps Android to "android" and iPhone to
 * "ios", and returns null for other platforms or absent keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Seltalio.data
{
	public class UpdateInfo
	{
        public class PlatformInfo
        {
            [JsonProperty("latestVersion")]
            public string latestVersion;
            [JsonProperty("updateUrl")]
            public string updateUrl;
            [JsonProperty("whatsNew")]
            public string whatsNew;

            /// <summary>
            /// This is plain string inequality, so any difference from the running version counts,
            /// and a null latestVersion also yields true.
            /// </summary>
            public bool hasNewUpdate { get { return (Application.version != latestVersion); } }
        }

        [JsonProperty("platforms")]
        public readonly Dictionary<string, PlatformInfo> platforms = new Dictionary<string, PlatformInfo>();

        private static string GetPlatformID(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "android";
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                default:
                    return null;
            }
        }

        public PlatformInfo this[RuntimePlatform platform]
        {
            get
            {
                string id = GetPlatformID(platform);
                if (!string.IsNullOrEmpty(id) && platforms.ContainsKey(id))
                    return platforms[id];
                return null;
            }
        }
	}
}
