/*
 * Maps remote JSON settings onto OnlineData's fields and runs the download. Init creates a single
 * OnlineSettings<OnlineData> client and starts the Update coroutine. Update downloads when the
 * cached copy has expired, initializes AdManager once from those settings, then raises onUpdate.
 * The data property reads through the client, so it can be used only after Init.
 */
using System;
using System.Collections;
using Seltalio.Common.Backend;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Seltalio.data
{
    public class OnlineData
    {
        #region static

        [JsonProperty]
        public readonly AdSettingsModel adSettings = new AdSettingsModel();

        [JsonProperty("validatePurchases")]
        public bool validatePurchases = true;

        [JsonProperty("updateInfo")]
        public readonly UpdateInfo updateInfo = new UpdateInfo();

        [JsonProperty("allowRelicQuestSkip")]
        public bool allowRelicQuestSkip = false;

        [JsonProperty("allowMissionSkip")]
        public bool allowMissionSkip = false;

        [JsonProperty]
        public bool forceInterstitialOn = false;

        [JsonProperty("blockShopAccess")]
        public bool blockShopAccess = false;

        #endregion

        private static OnlineSettings<OnlineData> _onlineSettingsInstance;

        #region EVENTS

        public static event System.Action onUpdate;

        #endregion

        #region PROPERTIES

        public static OnlineData data
        {
            // Throws before Init, since the client is still null.
            get { return _onlineSettingsInstance.data; }
        }

        #endregion

        public static void Init()
        {
            // Only the first call creates the client; later calls just log an error.
            if (_onlineSettingsInstance == null)
            {
                _onlineSettingsInstance = new OnlineSettings<OnlineData>(
                    // uri
                    new Uri("https://onlinesettings.example"),
                    // container name
                    "default",
                    // data default class
                    null,
                    // sas
                    null);

                    // Listeners learn of new data through onUpdate, which Update raises.
                    _onlineSettingsInstance.downloaded += delegate
                    {
                        //updated!
                    };

                CoroutineUtil.StartCoroutine(Update());
            }
            else
            {
                Log.Error("Already initialized");
            }
        }

        public static IEnumerator Update()
        {
            // The download finishes before the ad provider is built, so AdManager starts with
            // current settings.
            yield return _onlineSettingsInstance.DownloadIfExpired();

            //HACK! Cant systematically tell if ads were initialized yet...
            if (!AdManager.didInit)
            {
                AdSettingsProvider adSettingsProvider = new AdSettingsProvider(_onlineSettingsInstance);
                AdManager.Init(adSettingsProvider);
            }

            // Raised after every run, whether or not anything was downloaded.
            onUpdate.SafeInvoke();
        }
    }
}

/// <summary>
/// A separate JSON model that holds only the ad settings.
/// </summary>
public class OnlineSettingsModel
{
    [JsonProperty]
    public readonly AdSettingsModel adSettings = new AdSettingsModel();
}
