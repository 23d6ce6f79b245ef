/*
 * Keeps a player profile in cloud storage, logging the player in through Facebook and an auth
 * service before any sync. Init builds the shared auth client, cloud server and local working
 * copy, and it must run before any other member here. Login and Sync chain a Facebook login, a
 * Graph "me" lookup and an auth call, then a working-copy synchronization whose conflicts and
 * results become popups, local saves and the caller's callbacks. State lives in static fields and
 * in PlayerPrefs: one sync may run at a time, guarded by _syncInProgress, and the per-sync fields
 * are reset in StartSync and cleared when the sync finishes. Failure callbacks get a message,
 * which is null for cancellation and several guarded refusals, plus a flag that is true only when
 * the cloud data requires a newer data version.
 */
using System;
using JetBrains.Annotations;
using Seltalio.Common.Backend;
using Seltalio.Common.Backend.Authentication;
using Seltalio.Common.Backend.Authentication.Implementation;
using Seltalio.Common.Backend.Cloud;
using Seltalio.Common.Extensions;
using Seltalio.Common.Facebook;
using Seltalio.Common.Plugins.DeviceUtility;
using Seltalio.Common.Timer;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
    /// <summary>
    /// Static, so every field below is shared by all callers; the continued-login fields hold a
    /// single wait at a time.
    /// </summary>
    public static class Cloud
    {
        private const string SELTALIO_APP_ID = "YOUR_APP_ID";
        private const string SELTALIO_AUTH_URI = "https://auth.cloudgames.example/";
        private const string SELTALIO_CLOUD_URI = "https://cloudsave.cloudgames.example/";
        private const string SELTALIO_CLOUD_SECRET = "YOUR_CLOUD_SECRET";
        /// <summary>
        /// Written with every saved item and compared against downloaded items: any item whose
        /// dataVersion exceeds it, for example 1 &gt; 0, is treated as needing a newer game
        /// version.
        /// </summary>
        private const int SELTALIO_CLOUD_DATA_VERSION = 0;
        private const string FACEBOOK_PUBLIC_PROFILE_PERMISSION = "public_profile";
        /// <summary>
        /// Serves both as the wait for a restored session in ContinueLogin and as the Graph request
        /// timeout.
        /// </summary>
        private const float FACEBOOK_CONNECTION_TIMEOUT_SECONDS = 20f;
        /// <summary>
        /// Becomes the web client default in Init and is set again on the cloud server before each
        /// asynchronous sync.
        /// </summary>
        private const float CLOUD_SERVER_ASYNC_REQUEST_TIMEOUT = 15f;
        private const float CLOUD_SERVER_SYNC_REQUEST_TIMEOUT = 5f;  // Low timeout to minimise blocking on main thread
        /// <summary>
        /// Subfolder of the user data path that holds the working copy; Init creates it if it is
        /// absent.
        /// </summary>
        private const string CLOUD_SAVE_LOCAL_PATH = "cloud";
        /// <summary>
        /// Cloud item names are this prefix plus the profile's Facebook ID, so ID "42" gives
        /// "fantasyrpg_game_42"; every lookup and conflict check builds the name the same way.
        /// </summary>
        private const string CLOUD_SAVE_PREFIX = "fantasyrpg_game_";
        /// <summary>
        /// Subfolder handed to SeltalioAuth for its own data; unlike the cloud folder, Init does
        /// not create it.
        /// </summary>
        private const string AUTH_DATA_PATH = "facebookAuth";
        /// <summary>
        /// PlayerPrefs keys that back the two persisted flags below.
        /// </summary>
        private const string PREF_KEY_LOGGED_IN_TO_SELTALIO = "LoggedInToSeltalio";
        private const string PREF_KEY_AUTHENTICATING = "FacebookAuthenticationInProgress";

        /// <summary>
        /// Target of the Graph "me" response requested with fields id and name; its fields are
        /// filled by deserialization rather than by code here.
        /// </summary>
        [UsedImplicitly]
        private class FacebookPublicProfile
        {
            [UsedImplicitly] public string id;
            [UsedImplicitly] public string name;

        }
        /// <summary>
        /// Null until Init runs; sync, commit and abort all use it directly.
        /// </summary>
        private static CloudWorkingCopy _cloud;
        /// <summary>
        /// Shares seltalioAuth with the working copy, and its timeout is switched for each sync
        /// mode.
        /// </summary>
        private static CloudServer _cloudServer;
        
        /// <summary>
        /// Non-null only while ContinueLogin is waiting for an access token; whichever of
        /// ReceiveFacebookAccessToken or AbandonFacebookLogin runs first clears it.
        /// </summary>
        private static Timer _timerForContinuedLogin;
        /// <summary>
        /// Saved arguments of the pending ContinueLogin call, used when the token arrives or the
        /// wait times out.
        /// </summary>
        private static PlayerProfile _profileForContinuedLogin;
        private static Action<bool> _successActionForContinuedLogin;
        private static Action<string, bool> _failureActionForContinuedLogin;
        
        /// <summary>
        /// True from StartSync until one of its wrapped callbacks runs or it throws; while set, new
        /// syncs and CommitProfile are refused.
        /// </summary>
        private static bool _syncInProgress;
        /// <summary>
        /// Set when the player picks the cloud game during a conflict or when the revision check
        /// finds a change; passed to the caller's onSuccess.
        /// </summary>
        private static bool _localProfileModified;
        /// <summary>
        /// Revision of the local cloud item captured before a sync and compared after it;
        /// HandleCloudSyncFinish nulls it on every outcome.
        /// </summary>
        private static string _localProfileRevision;
        /// <summary>
        /// Set on a conflict for the player's item; on failure it decides whether the message comes
        /// from _conflictedCloudProfileState and whether to log out.
        /// </summary>
        private static bool _conflictFound;
        /// <summary>
        /// Stays Invalid unless conflict handling records a newer-version or non-valid cloud
        /// profile.
        /// </summary>
        private static PlayerProfile.ProfileState _conflictedCloudProfileState;
        /// <summary>
        /// Number of select-game popups still unanswered in the current conflict batch.
        /// </summary>
        private static int _pendingConflictPrompts;
        
        /// <summary>
        /// Raised only after the auth call succeeds, after the caller's own success callback.
        /// </summary>
        public static event Action onLogIn;
        /// <summary>
        /// Raised by every Logout call, including those made inside failed or declined logins.
        /// </summary>
        public static event Action onLogOut;

        /// <summary>
        /// Stored in PlayerPrefs, so it survives restarts; it turns true just before the Facebook
        /// login request and false once a result is handled or the wait is abandoned.
        /// </summary>
        public static bool isAuthenticating
        {
            get { return PlayerPrefs.GetInt(PREF_KEY_AUTHENTICATING, 0) == 1; }
            private set
            {
                PlayerPrefs.SetInt(PREF_KEY_AUTHENTICATING, value ? 1 : 0);
                // Saved at once so the value holds even if the app stops before PlayerPrefs would
                // otherwise be written.
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Set only after a successful auth call and cleared by Logout and AbandonFacebookLogin; on
        /// its own it doesn't prove a usable Facebook session.
        /// </summary>
        private static bool isLoggedInToSeltalio
        {
            get { return PlayerPrefs.GetInt(PREF_KEY_LOGGED_IN_TO_SELTALIO, 0) == 1; }
            set
            {
                PlayerPrefs.SetInt(PREF_KEY_LOGGED_IN_TO_SELTALIO, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        
        /// <summary>
        /// True only when a plugin instance exists, Facebook reports CanUse and the persisted flag
        /// is set; Sync re-authenticates when it is false, while the background and blocking syncs
        /// fail.
        /// </summary>
        public static bool isAuthenticated
        {
            get
            {
                // Checked first so GetStep is never reached without a plugin instance.
                if (FacebookPlugin.instance == null)
                {
                    return false;
                }

                FacebookStep step = FacebookPlugin.GetStep();
                return step == FacebookStep.CanUse && isLoggedInToSeltalio;
            }
        }

        /// <summary>
        /// Created in Init; Logout calls Reset on it, so Logout also depends on Init having run.
        /// </summary>
        public static SeltalioAuth seltalioAuth { get; private set; }

        /// <summary>
        /// Must run before the other members; calling it again replaces all three collaborators
        /// with new instances.
        /// </summary>
        public static void Init ()
        {
            SeltalioWebClient.InitAutomatically(SELTALIO_APP_ID);
            // Applies the asynchronous timeout, 15 seconds, to every web client request by
            // default.
            SeltalioWebClient.defaultRequestTimeout = CLOUD_SERVER_ASYNC_REQUEST_TIMEOUT;

            // On other platforms the plugin is left uninitialized, and AuthenticateFacebook fails
            // with a platform error.
            if (FacebookPlugin.isSupported)
            {
                FacebookPlugin.Init(FacebookLogLevel.Warn);
            }
            
            string cloudPath = System.IO.Path.Combine(DeviceUtility.GetUserDataPath(), CLOUD_SAVE_LOCAL_PATH);
            string authDataSaveDirectory = System.IO.Path.Combine(DeviceUtility.GetUserDataPath(), AUTH_DATA_PATH);
            
            // Creates only the cloud folder; the auth folder is left to SeltalioAuth.
            if (!System.IO.Directory.Exists(cloudPath))
            {
                System.IO.Directory.CreateDirectory(cloudPath);
            }

            seltalioAuth = new SeltalioAuth(new Uri(SELTALIO_AUTH_URI), authDataSaveDirectory, SeltalioAuthPlatforms.Facebook);
            _cloudServer = new CloudServer(new Uri(SELTALIO_CLOUD_URI), seltalioAuth);
            // Ties the data version, on-disk folder, server and secret together; CommitProfile and
            // StartSync go through this instance.
            _cloud = new CloudWorkingCopy(SELTALIO_CLOUD_DATA_VERSION, cloudPath, _cloudServer, SELTALIO_CLOUD_SECRET);
        }

        /// <summary>
        /// After Facebook and auth succeed, runs a foreground sync with firstSync true, so a valid
        /// cloud profile leads to a select-game prompt even when there is no conflict.
        /// </summary>
        public static void Login(PlayerProfile localProfile, Action<bool> onSuccess, Action<string, bool> onFailure)
        {
            AuthenticateFacebook
            (
                localProfile,
                () => StartSync(localProfile, onSuccess, onFailure, true, false),
                onFailure
            );
        }

        /// <summary>
        /// When Facebook already has a usable session this reruns Login; otherwise it stores the
        /// arguments and waits up to 20 seconds for an access token change.
        /// </summary>
        public static void ContinueLogin(PlayerProfile localProfile, Action<bool> onSuccess, Action<string, bool> onFailure)
        {
            if (FacebookPlugin.GetStep() == FacebookStep.CanUse)
            {
                // A session was restored so the login changed to the Facebook account so just do the regular login
                isAuthenticating = false;
                Login(localProfile, onSuccess, onFailure);
            }
            else
            {
                // Wait for the session restore to load the Facebook account before doing our login
                _profileForContinuedLogin = localProfile;
                _successActionForContinuedLogin = onSuccess;
                _failureActionForContinuedLogin = onFailure;

                // The handler removes itself on its first call, and AbandonFacebookLogin also
                // removes it, so one wait is answered once.
                FacebookPlugin.accessTokenChanged += ReceiveFacebookAccessToken;
                // When this elapses before any token arrives, AbandonFacebookLogin reports failure
                // and tears down the wait.
                _timerForContinuedLogin = new Timer(FACEBOOK_CONNECTION_TIMEOUT_SECONDS, true);
                _timerForContinuedLogin.intervalElapsed += AbandonFacebookLogin;
                _timerForContinuedLogin.Start();
            }
        }

        /// <summary>
        /// A non-null new token goes through the same permission and Graph checks as an interactive
        /// login; a null token abandons the wait.
        /// </summary>
        private static void ReceiveFacebookAccessToken(bool didChangeUserId, IFacebookAccessToken oldAccessToken, IFacebookAccessToken newAccessToken)
        {
            try
            {
                if (newAccessToken != null)
                {
                    // Copied into locals because the finally block clears the fields while the
                    // Graph request it starts is still pending; the lambda below must not read the
                    // fields.
                    PlayerProfile profile = _profileForContinuedLogin;
                    Action<bool> successAction = _successActionForContinuedLogin;
                    Action<string, bool> failureAction = _failureActionForContinuedLogin;

                    // Passes isCancelled as false with no error text, so a token without
                    // public_profile ends in the coded failure message, not a silent cancel.
                    HandleFacebookLoginResult
                    (
                        profile,
                        newAccessToken.permissions,
                        false,
                        null,
                        () => StartSync(profile, successAction, failureAction, true, false),
                        failureAction
                    );
                }
                else
                {
                    // This stops and nulls the timer itself, so the null check in the finally
                    // block then skips Stop.
                    AbandonFacebookLogin();
                }
            }
            finally
            {
                // Runs on both paths, so the wait state is cleared even when result handling
                // throws.
                FacebookPlugin.accessTokenChanged -= ReceiveFacebookAccessToken;
                _profileForContinuedLogin = null;
                _successActionForContinuedLogin = null;
                _failureActionForContinuedLogin = null;
                
                if (_timerForContinuedLogin != null)
                {
                    _timerForContinuedLogin.Stop();
                }
                _timerForContinuedLogin = null;
            }
        }

        /// <summary>
        /// Clears both persisted flags and the wait, then reports failure with a null message
        /// through the saved callback and hides the overlay.
        /// </summary>
        private static void AbandonFacebookLogin()
        {
            isAuthenticating = false;
            isLoggedInToSeltalio = false;

            FacebookPlugin.accessTokenChanged -= ReceiveFacebookAccessToken;
            // Relies on a wait being active, which is the only time the timer is set.
            _timerForContinuedLogin.Stop();
            _timerForContinuedLogin = null;
            _profileForContinuedLogin = null;
            _successActionForContinuedLogin = null;
            // Invoked before the field is nulled on the next line; reversing the two would drop
            // the failure report.
            _failureActionForContinuedLogin.SafeInvoke(null, false);
            _failureActionForContinuedLogin = null;
            UIController.instance.HideProgressOverlay();
        }

        /// <summary>
        /// Brings Facebook to a usable state, then hands off to HandleFacebookLoginResult; what it
        /// does depends on the plugin's current step.
        /// </summary>
        private static void AuthenticateFacebook (PlayerProfile localProfile, Action onSuccess, Action<string, bool> onFailure)
        {
            if (!FacebookPlugin.isSupported)
            {
                Log.Error("FacebookPlugin isn't supported on the current platform");
                onFailure.SafeInvoke(Strings.UI.CloudError_NoFacebookOnPlatform, false);
                return;
            }

            FacebookStep step = FacebookPlugin.GetStep();

            switch (step)
            {
                // Init normally moves the plugin past this step; here the method only logs.
                case FacebookStep.CanInitialize:
                {
                    Log.Error("FacebookPlugin must be initialized before authentication");
                    break;
                }

                case FacebookStep.CanLogIn:
                {
                    UIController.instance.ShowProgressOverlay(Strings.UI.Cloud_LoggingIn);
                    // Both wrappers below resume updates, so the pause lasts until the login chain
                    // reports an outcome.
                    UIController.instance.PauseBackendUpdates(); // To avoid Facebook plugin locking up when app plays in the background

                    // Cleared again by HandleFacebookLoginResult, so it stays true only while the
                    // login request is outstanding.
                    isAuthenticating = true;

                    FacebookLoginWithReadPermissionsRequest loginRequest = new FacebookLoginWithReadPermissionsRequest();
                    // Requests read access to the public profile only, through the system account.
                    loginRequest.loginBehaviour = FacebookLoginBehaviour.SystemAccount;
                    loginRequest.permissions = new[] { FACEBOOK_PUBLIC_PROFILE_PERMISSION };

                    Action<string, bool> failureAction = (errorMessage, updateNeeded) =>
                    {
                        UIController.instance.ResumeBackendUpdates();
                        onFailure.SafeInvoke(errorMessage, updateNeeded);
                    };
                    
                    Action successAction = () =>
                    {
                        UIController.instance.ResumeBackendUpdates();
                        onSuccess.SafeInvoke();
                    };
                    
                    FacebookPlugin.instance.LogIn(loginRequest,
                        (FacebookLoginRequest sentRequest) =>
                        {
                            // Cancellation is taken from the result when there is one, otherwise
                            // from the request itself.
                            HandleFacebookLoginResult
                            (
                                localProfile,
                                sentRequest.permissions,
                                sentRequest.result != null ? sentRequest.result.isCancelled : sentRequest.isCanceled,
                                sentRequest.error,
                                successAction,
                                failureAction
                            );
                        }
                    );

                    break;
                }
                // Already logged in: the login UI is skipped and the current token's permissions
                // are checked; callbacks go unwrapped because nothing was paused.
                case FacebookStep.CanUse:
                {
                    HandleFacebookLoginResult(localProfile, FacebookPlugin.instance.accessToken.permissions, false, null, onSuccess, onFailure);
                    break;
                }
            }
        }

        /// <summary>
        /// Requires Facebook to end at CanUse with public_profile granted, then asks Graph for the
        /// id and name; cancellation maps to a null message, other failures to a coded message.
        /// </summary>
        private static void HandleFacebookLoginResult (PlayerProfile localProfile, string[] permissions, bool isCancelled, string errorMsg, Action onSuccess, Action<string, bool> onFailure)
        {
            isAuthenticating = false;

            if (FacebookPlugin.GetStep() != FacebookStep.CanUse)
            {
                UIController.instance.HideProgressOverlay();

                Log.Error("Cannot log in to Facebook (current step: {0}) - {1}".Populate(FacebookPlugin.GetStep(), errorMsg));

                if (isCancelled)
                {
                    onFailure.SafeInvoke(null, false);
                }
                else
                {
                    onFailure.SafeInvoke(Strings.UI.CloudError_FacebookLoginFailure.Populate("FB001"), false);
                }
                
                return;
            }

            // Exact string match over the granted list; a null list counts as not granted.
            bool hasPermission = false;

            if (permissions != null)
            {
                foreach (string perm in permissions)
                {
                    if (perm == FACEBOOK_PUBLIC_PROFILE_PERMISSION)
                    {
                        hasPermission = true;
                        break;
                    }
                }
            }

            if (hasPermission)
            {
                // Reuses the 20-second Facebook timeout for the lookup.
                FacebookGraphRequest<FacebookPublicProfile> request = new FacebookGraphRequest<FacebookPublicProfile>
                {
                    graphPath = "me",
                    parameters = new { fields = "id,name" },
                    timeout = FACEBOOK_CONNECTION_TIMEOUT_SECONDS
                };

                FacebookPlugin.instance.GraphRequest(request, sentGraphRequest =>
                {
                    HandleFacebookGraphResult(localProfile, sentGraphRequest, onSuccess, onFailure);
                });
            }
            else
            {
                UIController.instance.HideProgressOverlay();
                
                // The user does not want to give the required profile info. Can't do anything about that, unfortunately
                Log.Error("Cannot log in to Facebook: " + errorMsg);
                
                if (isCancelled)
                {
                    onFailure.SafeInvoke(null, false);
                }
                else
                {
                    onFailure.SafeInvoke(Strings.UI.CloudError_FacebookLoginFailure.Populate("FB002"), false);
                }
            }
        }

        /// <summary>
        /// Unbound profiles ask the player to bind the game to this account; bound ones must accept
        /// the ID through CanUseFacebookID; otherwise it logs out and reports that the game is
        /// bound to another account.
        /// </summary>
        private static void HandleFacebookGraphResult (PlayerProfile localProfile, FacebookGraphRequest<FacebookPublicProfile> request, Action onSuccess, Action<string, bool> onFailure)
        {
            // Hidden first because every branch either opens a popup or ends the login.
            UIController.instance.HideProgressOverlay();

            if (request.result != null)
            {
                if (string.IsNullOrEmpty(localProfile.facebookID))
                {
                    // Btw, users cannot change their name once created, so using profile.name is not a problem
                    UIController.instance.CreateMessagePopup(Strings.UI.Title_Saved_Game, Strings.UI.Prompt_BindGameToFacebook.Populate(request.result.name), Strings.BUTTON_CONFIRM, Strings.UI.Button_Cancel, popup =>
                    {
                        if (popup.result == UIPopupI.Result.Accepted)
                        {
                            AuthenticateSeltalioAuth(localProfile, request.result.id, onSuccess, onFailure);
                        }
                        else
                        {
                            // Declining logs out of both Facebook and auth, so the next attempt
                            // starts again at the Facebook login.
                            Logout();
                            onFailure.SafeInvoke(null, false);
                        }
                    });
                }
                else if (localProfile.CanUseFacebookID(request.result.id))
                {
                    AuthenticateSeltalioAuth(localProfile, request.result.id, onSuccess, onFailure);
                }
                else
                {
                    Log.Error("Cannot use Facebook ID {0} with current profile".Populate(request.result.id));
                    Logout();
                    onFailure.SafeInvoke(Strings.UI.CloudError_GameBoundToOtherAccount, false);
                }
            }
            else
            {
                // Builds a log text from the Graph error's user message, code and subcode, or
                // "null" when no error object came back.
                string errMsg = request.error != null ? "{0} ({1} - {2})".Populate(request.error.error_user_msg, request.error.code, request.error.error_subcode) : "null";
                Log.Error("Graph call returned null dictionary. Error: " + errMsg);
                
                if (request.isCanceled)
                {
                    onFailure.SafeInvoke(null, false);
                }
                else
                {
                    onFailure.SafeInvoke(Strings.UI.CloudError_FacebookLoginFailure.Populate("FB003"), false);
                }
            }
        }

        /// <summary>
        /// Shows the syncing overlay while the auth call runs; on success it binds and marks the
        /// profile and fires both callbacks, and on failure it logs out and reports the error's
        /// category and code.
        /// </summary>
        private static void AuthenticateSeltalioAuth(PlayerProfile localProfile, string facebookID, Action onSuccess, Action<string, bool> onFailure)
        {
            UIController.instance.ShowProgressOverlay(Strings.UI.Cloud_Syncing);

            seltalioAuth.AuthenticateAsync(delegate(bool authSuccessful, Error authError)
            {
                UIController.instance.HideProgressOverlay();

                if (authSuccessful)
                {
                    // Binding happens only after auth succeeds, so a failed call leaves an unbound
                    // profile unbound.
                    localProfile.BindToFacebookID(facebookID);
                    localProfile.dataStore.SetValue(DataKey.LastSaveTimestampUTC, DateTime.MinValue);
                    
                    isLoggedInToSeltalio = true;
                    
                    onSuccess.SafeInvoke();
                    onLogIn.SafeInvoke();
                }
                else
                {
                    Logout();

                    // authError is read only on this failure path.
                    onFailure.SafeInvoke(Strings.UI.CloudError_SeltalioAuthFailure.Populate(authError.category, authError.code), false);
                }
            });
        }

        /// <summary>
        /// Runs a foreground sync with firstSync false and authenticates first if needed, so an
        /// unauthenticated call can bring up the Facebook login UI.
        /// </summary>
        public static void Sync (PlayerProfile localProfile, Action<bool> onSuccess, Action<string, bool> onFailure)
        {
            if (isAuthenticated)
            {
                StartSync(localProfile, onSuccess, onFailure, false, false);
            }
            else
            {
                AuthenticateFacebook
                (
                    localProfile,
                    () => StartSync(localProfile, onSuccess, onFailure, false, false),
                    onFailure
                );
            }
        }

        /// <summary>
        /// Never authenticates and shows no overlay; inside StartSync any conflict aborts it.
        /// </summary>
        public static void SyncInBackground (PlayerProfile localProfile, Action<bool> onSuccess, Action<string, bool> onFailure)
        {
            if (isAuthenticated)
            {
                StartSync(localProfile, onSuccess, onFailure, false, true);
            }
            else
            {
                Log.Error("Cannot do background sync - must be logged in to Facebook");
                onFailure.SafeInvoke(null, false);
            }
        }

        /// <summary>
        /// Runs Synchronize on the calling thread with the 5-second timeout; asynchronous false
        /// also forces background mode in StartSync, so conflicts abort.
        /// </summary>
        public static void SyncBlocking(PlayerProfile localProfile, Action<bool> onSuccess, Action<string, bool> onFailure)
        {
            if (isAuthenticated)
            {
                StartSync(localProfile, onSuccess, onFailure, false, true, false);
            }
            else
            {
                Log.Error("Cannot do blocking sync - must be logged in to Facebook");
                onFailure.SafeInvoke(null, false);
            }
        }

        /// <summary>
        /// Uses _cloud directly, so Init must have run.
        /// </summary>
        public static void AbortSync()
        {
            _cloud.Abort();
        }

        /// <summary>
        /// Writes the valid local profile into the working copy under its cloud name, refusing
        /// during a sync, when the profile isn't Valid, or when the existing cloud item parses to a
        /// non-valid profile.
        /// </summary>
        public static void CommitProfile (PlayerProfile localProfile)
        {
            if (_syncInProgress)
            {
                Log.Error("Cannot commit profile while a sync is in progress");
                return;
            }

            if (localProfile.state == PlayerProfile.ProfileState.Valid)
            {
                string cloudName = CLOUD_SAVE_PREFIX + localProfile.facebookID;
                
                ICloudItem cloudProfileItem = _cloud.GetItem(cloudName);
                
                if (cloudProfileItem != null)
                {
                    // The existing item is parsed to check its state before overwriting, so an
                    // item that is unreadable or needs a newer version is never replaced here.
                    PlayerProfile cloudProfile = new PlayerProfile(cloudProfileItem.GetBytes());
                    
                    if (cloudProfile.state != PlayerProfile.ProfileState.Valid)
                    {
                        Log.Error("Cannot overwrite cloud profile because it has the state " + cloudProfile.state);
                        return;
                    }
                }
                
                // Saved with the current data version, 0, so later syncs compare it as current.
                _cloud.SaveItem(cloudName, localProfile.GetProfileData(), null, SELTALIO_CLOUD_DATA_VERSION);
            }
            else
            {
                Log.Error("Cannot save player profile into cloud working copy because profile state is " + localProfile.state);
            }
        }

        /// <summary>
        /// Each step runs whether or not the player was logged in, and onLogOut fires every time.
        /// </summary>
        public static void Logout()
        {
            if (FacebookPlugin.instance != null)
            {
                FacebookPlugin.instance.LogOut();
            }
            
            seltalioAuth.Reset();
            isLoggedInToSeltalio = false;
            
            onLogOut.SafeInvoke();
        }

        /// <summary>
        /// Validates, captures the pre-sync revision, wraps the callbacks so they clear
        /// _syncInProgress, then syncs asynchronously or blocking; conflicts go to
        /// HandleCloudConflicts and the outcome to HandleCloudSyncFinish.
        /// </summary>
        private static void StartSync (PlayerProfile localProfile, Action<bool> onSuccess, Action<string, bool> onFailure, bool firstSync, bool background, bool asynchronous = true)
        {
            // The cloud name comes from the Facebook ID, so an empty ID would give just the prefix
            // "fantasyrpg_game_".
            if (string.IsNullOrEmpty(localProfile.facebookID))
            {
                Log.Error("Cannot sync a profile without a Facebook ID");
                onFailure.SafeInvoke(null, false);
                return;
            }
            
            if (_syncInProgress)
            {
                Log.Error("Cannot start sync. Another sync is in progress");
                onFailure.SafeInvoke(null, false);
                return;
            }

            if (!asynchronous)
            {
                // Synchronous mode doesn't allow ui interaction. Therefore we continue as if we were in background
                background = true;
            }
            
            if (!background)
            {
                UIController.instance.ShowProgressOverlay(Strings.UI.Cloud_Syncing);
            }

            // Cleared so a previous sync's conflict data can't shape this sync's result.
            _localProfileModified = false;
            _conflictFound = false;
            _conflictedCloudProfileState = PlayerProfile.ProfileState.Invalid;

            // Remember the revision of the local cloud profile BEFORE doing the sync. During conflict resolution the profile may be replaced with a profile from the opposite platform and have an incompatible revision
            string cloudName = CLOUD_SAVE_PREFIX + localProfile.facebookID;
            ICloudItem localCloudProfile = _cloud.GetItem(cloudName);
            
            // With no local item the field is left as it was; an empty revision makes
            // HandleCloudSyncFinish skip its revision check.
            if (localCloudProfile != null)
            {
                _localProfileRevision = localCloudProfile.revision;
            }
            
            try
            {
                // Set inside the try so the catch can clear it if starting the sync throws.
                _syncInProgress = true;

                // Both wrappers call the caller first and clear the flag after, so a sync started
                // from inside the caller's callback is still refused.
                Action<bool> syncSuccessAction = (localProfileModified) =>
                {
                    onSuccess.SafeInvoke(localProfileModified);
                    _syncInProgress = false;
                };

                Action<string, bool> syncFailureAction = (errorMessage, updateNeeded) =>
                {
                    onFailure.SafeInvoke(errorMessage, updateNeeded);
                    _syncInProgress = false;
                };

                if (asynchronous)
                {
                    // Async version
                    _cloudServer.timeout = CLOUD_SERVER_ASYNC_REQUEST_TIMEOUT;
                    
                    _cloud.SynchronizeAsync(
                        conflicts => HandleCloudConflicts(localProfile, conflicts, background),
                        (successful) => HandleCloudSyncFinish(localProfile, successful, firstSync, background, syncSuccessAction, syncFailureAction)
                    );
                
                }
                else
                {
                    // Sync version
                    _cloudServer.timeout = CLOUD_SERVER_SYNC_REQUEST_TIMEOUT;

                    // Conflicts are handled inline with background forced true, so any conflict
                    // aborts the blocking sync.
                    bool successful = _cloud.Synchronize(conflicts => HandleCloudConflicts(localProfile, conflicts, background));

                    HandleCloudSyncFinish(localProfile, successful, firstSync, background, syncSuccessAction, syncFailureAction);
                }        
            }
            catch (Exception e)
            {
                _syncInProgress = false;
                
                Log.Error("Cloud exception: " + e.Message);

                if (!background)
                {
                    UIController.instance.HideProgressOverlay();
                }
                
                // Thrown exceptions reach the caller only as this coded message; the exception
                // text goes to the log.
                onFailure.SafeInvoke(Strings.UI.CloudError_CloudSaveFailure.Populate("Code: C004"), false);
            }
        }

        /// <summary>
        /// Background syncs abort at once; otherwise every conflict must be on this profile's item,
        /// a newer data version or non-valid cloud profile aborts, and a valid one opens a
        /// select-game popup.
        /// </summary>
        private static void HandleCloudConflicts(PlayerProfile localProfile, [NotNull] ICloudConflict[] conflicts, bool background)
        {
            if (background)
            {
                _cloud.Abort();
                return;
            }
            else
            {
                UIController.instance.HideProgressOverlay();
            }

            // Each popup adds one and its answer subtracts one; with two prompts the count goes 2,
            // 1, 0, and the syncing overlay returns only at 0.
            _pendingConflictPrompts = 0;
            
            string cloudName = CLOUD_SAVE_PREFIX + localProfile.facebookID;
            
            foreach (ICloudConflict conflict in conflicts)
            {
                if (conflict.name == cloudName)
                {
                    _conflictFound = true;
                    
                    // For example a dataVersion of 1 against 0 records RequiresNewerVersion, which
                    // the failure path turns into the new-version message with updateNeeded true.
                    if (conflict.theirs.dataVersion > SELTALIO_CLOUD_DATA_VERSION)
                    {
                        Log.Error("Conflicted cloud item has a newer dataVersion. Aborting sync.");

                        _conflictedCloudProfileState = PlayerProfile.ProfileState.RequiresNewerVersion;
                        _cloud.Abort();
                        return;
                    }
                    
                    PlayerProfile cloudProfile = new PlayerProfile(conflict.theirs.GetBytes());
                    
                    if (cloudProfile.state == PlayerProfile.ProfileState.Valid)
                    {
                        _pendingConflictPrompts++;

                        UIController.instance.CreateSelectGamePopup(localProfile, cloudProfile, (popup) =>
                        {
                            SelectGamePopup selectGamePopup = popup as SelectGamePopup;

                            switch (selectGamePopup.chosenGameType)
                            {
                                case SelectGamePopup.GameType.Local:
                                {
                                    // Keeps the local data, so the local profile is not reported
                                    // as modified.
                                    conflict.ResolveUsingMine();
                                    break;
                                }

                                case SelectGamePopup.GameType.Cloud:
                                {
                                    conflict.ResolveUsingTheirs();
                                    
                                    // Don't let the game name stored in the profile interfere with save menu availability
                                    cloudProfile.filename = localProfile.filename;
                                    
                                    // Local profile was changed so it must be saved
                                    cloudProfile.MakeDirty();
                                    // Saves the chosen cloud data as the local profile; the flag
                                    // makes the caller's onSuccess receive true.
                                    cloudProfile.SaveIfDirty();
                                    _localProfileModified = true;
                                    break;
                                }

                                default:
                                {
                                    throw new Exception("Unhandled game type from SelectGamePopup: " + selectGamePopup.chosenGameType);
                                }
                            }

                            _pendingConflictPrompts--;

                            if (_pendingConflictPrompts == 0)
                            {
                                UIController.instance.ShowProgressOverlay(Strings.UI.Cloud_Syncing);
                            }
                        });
                    }
                    else
                    {
                        Log.Error("Cloud profile state is {0}. Aborting sync.".Populate(cloudProfile.state));
                        // The recorded state picks the failure text later; for example Invalid
                        // gives the invalid-data message.
                        _conflictedCloudProfileState = cloudProfile.state;
                        _cloud.Abort();
                        return;
                    }
                }
                else
                {
                    // A conflict on any other item name aborts the whole sync.
                    Log.Error("Found conflict for unexpected file {0}. Aborting sync.".Populate(conflict.name));
                    _cloud.Abort();
                    return;
                }
            }
        }

        /// <summary>
        /// Turns the sync outcome into one callback: success may prompt on a first sync or detect a
        /// revision change, and failure takes its text from any recorded conflict state.
        /// </summary>
        private static void HandleCloudSyncFinish(PlayerProfile localProfile, bool successful, bool firstSync, bool background, Action<bool> onSuccess, Action<string, bool> onFailure)
        {
            try
            {
                if (!background)
                {
                    UIController.instance.HideProgressOverlay();
                }

                if (successful)
                {
                    // We can't trust whether a profile was uploaded or not to the cloud after sync. It won't take part in conflict resolution if noone else has played on the same profile. But it will still be uploaded no matter which one has the newest save date.
                    // Therefore if the profile wasn't modified locally, we need to check for a difference in revision and do a commit ourselves
                    if (!_localProfileModified)
                    {
                        // Re-reads the item after the sync, so it reflects any data downloaded
                        // from the server.
                        string cloudName = CLOUD_SAVE_PREFIX + localProfile.facebookID;
                        ICloudItem localCloudProfile = _cloud.GetItem(cloudName);
                        
                        if (localCloudProfile != null)
                        {
                            // Uses the same newer-version rule as conflict handling, but here it
                            // logs out and reports updateNeeded true directly.
                            if (localCloudProfile.dataVersion > SELTALIO_CLOUD_DATA_VERSION)
                            {
                                Log.Error("Cloud item has a newer dataVersion. Aborting sync.");

                                Logout();
                                
                                string errMessage = GetErrorMessageForProfileState(PlayerProfile.ProfileState.RequiresNewerVersion);
                                onFailure.SafeInvoke(Strings.UI.CloudError_CloudSaveFailure.Populate(errMessage), true);
                                return;
                            }
                            
                            PlayerProfile cloudProfile = new PlayerProfile(localCloudProfile.GetBytes());
                            
                            if (cloudProfile.state == PlayerProfile.ProfileState.Valid)
                            {
                                // The player chooses even without a conflict; returning here means
                                // onSuccess runs from the popup, with true only if the cloud game
                                // was chosen, and _syncInProgress stays set until then.
                                if (firstSync)
                                {
                                    // Prompt the player to decide the game to use. It may be the profile downloaded from the cloud
                                    UIController.instance.CreateSelectGamePopup(localProfile, cloudProfile, (popup) =>
                                    {
                                        SelectGamePopup selectGamePopup = popup as SelectGamePopup;
                                        
                                        if (selectGamePopup.chosenGameType == SelectGamePopup.GameType.Cloud)
                                        {
                                            // Don't let the game name stored in the profile interfere with save menu availability
                                            cloudProfile.filename = localProfile.filename;
                                            
                                            cloudProfile.MakeDirty();
                                            cloudProfile.SaveIfDirty();

                                            onSuccess.SafeInvoke(true);
                                        }
                                        else
                                        {
                                            onSuccess.SafeInvoke(false);
                                        }
                                    });
                                    return;
                                }
                                else
                                {
                                    // Check whether the local profile revision changed
                                    if (!string.IsNullOrEmpty(_localProfileRevision) && _localProfileRevision != localCloudProfile.revision)
                                    {
                                        // For example revision "a" before and "b" after means the
                                        // sync replaced the local item, so the cloud data is saved
                                        // as the local profile and reported as modified.
                                        _localProfileModified = true;
                                        
                                        // profile must be modified and saved. This is needed not only for us but for other game instances when they synchronize
                                        cloudProfile.filename = localProfile.filename;
                                        cloudProfile.MakeDirty();
                                        cloudProfile.SaveIfDirty();
                                    }
                                }
                            }
                            else
                            {
                                Log.Error("Cloud profile state is " + cloudProfile.state);
                                
                                Logout();
                                string errMessage = GetErrorMessageForProfileState(cloudProfile.state);
                                // updateNeeded is true only when the cloud profile requires a
                                // newer version.
                                onFailure.SafeInvoke(Strings.UI.CloudError_CloudSaveFailure.Populate(errMessage), cloudProfile.state == PlayerProfile.ProfileState.RequiresNewerVersion);
                                return;
                            }
                        }
                    }

                    // Reached when no branch returned early; reports whether a conflict choice or
                    // the revision check changed the local profile.
                    onSuccess.SafeInvoke(_localProfileModified);
                }
                else
                {
                    Log.Error("Syncing failed");

                    // Without a conflict the message is built from empty text; with one, the
                    // recorded state picks it, and a state still at Invalid yields the
                    // invalid-data message.
                    string errMessage = string.Empty;
                    
                    if (_conflictFound)
                    {
                        errMessage = GetErrorMessageForProfileState(_conflictedCloudProfileState);
                        Logout();
                    }
                    
                    onFailure.SafeInvoke(Strings.UI.CloudError_CloudSaveFailure.Populate(errMessage), _conflictFound && _conflictedCloudProfileState == PlayerProfile.ProfileState.RequiresNewerVersion);
                }
            }
            finally
            {
                // Cleared on every outcome, so the next StartSync starts without an old revision
                // unless it finds a local item.
                _localProfileRevision = null;
            }
        }
        
        /// <summary>
        /// Maps a failing profile state to its UI text; NotLoaded and Invalid share one message.
        /// </summary>
        private static string GetErrorMessageForProfileState(PlayerProfile.ProfileState profileState)
        {
            switch (profileState)
            {
                case PlayerProfile.ProfileState.NotLoaded:
                case PlayerProfile.ProfileState.Invalid:
                {
                    return Strings.UI.CloudError_InvalidProfileData;
                }

                case PlayerProfile.ProfileState.RequiresNewerVersion:
                {
                    return Strings.UI.CloudError_NewVersionRequired;
                }

                default:
                {
                    // Any other state, Valid included, throws, so callers pass only failing
                    // states.
                    throw new ArgumentOutOfRangeException("profileState", profileState + " not handled");
                }
            }
        }
    }
}
