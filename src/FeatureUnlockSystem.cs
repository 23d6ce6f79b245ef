/*
 * Tracks which game features a player has unlocked and used, keeping the list inside the hero's
 * player profile. LoadDefaults reads the GameFeatureUnlockData asset. LoadFromProfile must run
 * next so that the profile list gains an entry for every default id. The query and change methods
 * search that list by exact id, and every one except IsGameFeatureUsed dereferences it without a
 * null check, so they assume a loaded profile. Each feature carries two flags: unlocked, and
 * firstTime, which stays true until the first use after an unlock. Unlock, lock and first-use
 * changes are announced through the three static events, each passing the feature id.
 */
using System;

using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data.strings;

using System.Xml.Serialization;

using System.Collections.Generic;
using Seltalio.Common.Timer;
using Seltalio.data.FeatureUnlock;
using Seltalio.Common;
using UnityEngine;

public static class FeatureUnlockSystem
{
    /// <summary>
    /// Combat HUD names for ids of FeatureUnlockSystemRes.
    /// </summary>
    public static class Features
    {
        /// <summary>
        /// Each alias holds the same constant value as its FeatureUnlockSystemRes field, so it
        /// reaches the same GameFeature entry as the original name.
        /// </summary>
        public const string UsePotion = FeatureUnlockSystemRes.CombatPotion;
        public const string PlayerLifeBar = FeatureUnlockSystemRes.CombatHealthBars;
        /// <summary>
        /// PlayerWrathBar and Wrath share one id, so a change made through either name shows up
        /// under the other.
        /// </summary>
        public const string PlayerWrathBar = FeatureUnlockSystemRes.CombatWrath;
        public const string Wrath = FeatureUnlockSystemRes.CombatWrath;
        public const string WrathOver = FeatureUnlockSystemRes.TutorialMessageWrath;
        public const string NemesisEnded = FeatureUnlockSystemRes.Act1Complete;
    }

    /// <summary>
    /// Set to true only at the end of LoadFromProfile; nothing here sets it back to false.
    /// </summary>
    public static bool loadedFromProfile = false;

    /// <summary>
    /// Reads straight through to the profile, returning null while no profile exists; assigning
    /// while the profile is null throws a NullReferenceException.
    /// </summary>
    public static List<GameFeature> _gameFeatures
    { 
        get{ return Seltalio.data.Hero.playerProfile == null ? null : Seltalio.data.Hero.playerProfile.gameFeatures; }
        set{ Seltalio.data.Hero.playerProfile.gameFeatures = value; }
    }

    /// <summary>
    /// Each event receives the id of the feature whose flags changed.
    /// </summary>
    public static event Action<string> onFeatureUnlock;
    public static event Action<string> onFeatureLock;
    public static event Action<string> onFeatureUse;

    public static GameFeatureUnlockData LoadResource()
    {
        string resourcePath = Resource.GetResourcePath("GameFeatureUnlockData", Resource.Type.Data);

        // Resources.Load returns null when no asset exists at the path, and LoadDefaults checks
        // for that.
        return Resources.Load<GameFeatureUnlockData>(resourcePath);
    }

    /// <summary>
    /// Stays null until LoadDefaults finds the asset; LoadFromProfile dereferences it, so a missing
    /// asset makes that call throw.
    /// </summary>
    static private List<GameFeature> _gameFeatureDefaults = null;

    public static void LoadDefaults()
    {
        GameFeatureUnlockData defaultData = LoadResource();

        if (defaultData != null)
        {
            // At play time the asset is cloned, so changes to the default list do not write back
            // into the asset; outside play mode the asset itself is used.
            GameFeatureUnlockData settings = Application.isPlaying ? GameObject.Instantiate<GameFeatureUnlockData>(defaultData) : defaultData;

            if (settings != null)
            {
                _gameFeatureDefaults = settings.gameFeatures;
                // Loading defaults also pushes the asset's tutorial switch into TutorialManager,
                // so every LoadFromProfile call resets it.
                TutorialManager.tutorialsOn = settings.tutorialsOn;
            }
        }
    }

    public static void LoadFromProfile()
    {
        LoadDefaults();

        // Precondition: the player profile must exist, or this assignment throws.
        if (_gameFeatures == null)
        {
            _gameFeatures = new List<GameFeature>(_gameFeatureDefaults.Count);
        }

        // Merges by id: saved entries keep their flags, and only ids missing from the profile are
        // added from the defaults. Saved entries whose ids are absent from the defaults are never
        // removed.
        foreach (GameFeature defaultFeature in _gameFeatureDefaults)
        {
            GameFeature feature = _gameFeatures.Find(delegate(GameFeature f){ return f.id == defaultFeature.id; });

            if (feature == null)
            { 
                feature = new GameFeature(defaultFeature.name, defaultFeature.description, defaultFeature.id, defaultFeature.unlocked, defaultFeature.firstTime);
                // The tags list is copied, so later tag edits on the profile entry do not touch
                // the default entry.
                feature.tags = new List<string>(defaultFeature.tags);

                _gameFeatures.Add(feature);
            }
        }

        loadedFromProfile = true;
    }

    /// <summary>
    /// Null or empty ids return false without touching the list; an unknown id logs an error and
    /// also returns false.
    /// </summary>
    public static bool IsGameFeatureUnlocked(string gameFeatureId)
    {
        if (string.IsNullOrEmpty(gameFeatureId))
        {
            return false; 
        }

        GameFeature gameFeature = _gameFeatures.Find(delegate (GameFeature feature) { return feature.id == gameFeatureId; });

        if (gameFeature != null)
        {
            return gameFeature.unlocked;
        }
        else
        {
            Debug.LogError(gameFeatureId.ToString() + " not defined as a game feature. Look in FeatureUnlockSystem.cs");
        }

        return false;
    }

    /// <summary>
    /// "Used" means firstTime has been cleared by UseFeature. A freshly unlocked feature, with
    /// firstTime true, reports false.
    /// </summary>
    public static bool IsGameFeatureUsed(string gameFeatureId)
    {
        if (string.IsNullOrEmpty(gameFeatureId) || _gameFeatures == null)
        {
            return false;
        }

        GameFeature gameFeature = _gameFeatures.Find(delegate (GameFeature feature) { return feature.id == gameFeatureId; });

        if (gameFeature != null)
        {
            return gameFeature.firstTime == false;
        }
        else
        {
            Debug.LogError(gameFeatureId.ToString() + " not defined as a game feature. Look in FeatureUnlockSystem.cs");
        }

        return false;
    }

    /// <summary>
    /// ORs over every id given. Example: for ("a", "b") with a locked and b unlocked and unused,
    /// the result is true. Unknown ids log an error but do not stop the loop, and an empty argument
    /// list returns false.
    /// </summary>
    public static bool IsGameFeatureHighlighted(params string[] gameFeatureTypes)
    {
        bool highlightGameFeature = false; // OR result

        foreach (string featureType in gameFeatureTypes)
        {
            GameFeature gameFeature = _gameFeatures.Find(delegate (GameFeature feature) { return feature.id == featureType; });

            if (gameFeature != null)
            {
                highlightGameFeature |= gameFeature.unlocked && gameFeature.firstTime;
            }
            else
            {
                Debug.LogError(featureType.ToString() + " not defined as a game feature. Look in FeatureUnlockSystem.cs");
            }
        }

        return highlightGameFeature;
    }

    public static void UnlockFeature(string gameFeatureId, bool callFeatureUnlockDelegate = true)
    {
        // This way when we call UnlockFeature("") it won't do anything (this is common when just trying to highlight)
        GameFeature gameFeature = _gameFeatures.Find(delegate (GameFeature feature) { return feature.id == gameFeatureId; });

        // Already-unlocked features are left alone, so calling this twice raises onFeatureUnlock
        // only once.
        if (gameFeature != null && gameFeature.unlocked == false)
        {
            gameFeature.unlocked = true;
            gameFeature.firstTime = true; // we may be unlocking a feature that was unlocked and then locked, therefore we need to set int to firstTime = true

            if (callFeatureUnlockDelegate)
            {
                onFeatureUnlock.SafeInvoke(gameFeatureId);
            }
        }
    }

    /// <summary>
    /// Unknown ids are ignored silently. For a known id, the flags are reset and onFeatureLock is
    /// raised even when the feature was already locked.
    /// </summary>
    public static void LockFeature(string gameFeatureId)
    {
        GameFeature gameFeature = _gameFeatures.Find(delegate (GameFeature feature) { return feature.id == gameFeatureId; });

        if (gameFeature != null)
        {
            gameFeature.unlocked = false;
            gameFeature.firstTime = true;

            onFeatureLock.SafeInvoke(gameFeatureId);
        }
    }

    /// <summary>
    /// Only the first use after an unlock clears firstTime and raises onFeatureUse; later calls
    /// change nothing. A locked or unknown id only logs an error.
    /// </summary>
    public static void UseFeature(string gameFeatureId, bool callFeatureUseDelegate = true)
    {
        GameFeature gameFeature = _gameFeatures.Find(delegate (GameFeature feature) { return feature.id == gameFeatureId; });

        if (gameFeature != null)
        {
            if (IsGameFeatureUnlocked(gameFeatureId))
            {
                if (gameFeature.firstTime)
                {
                    gameFeature.firstTime = false;

                    if (callFeatureUseDelegate)
                    {
                        onFeatureUse.SafeInvoke(gameFeatureId);
                    }
                }
            }
            else
            {
                Debug.LogError("Trying tu use a feature that is not unlocked # feature:" + gameFeatureId);
            }
        }
        else
        {
            Debug.LogError(gameFeatureId.ToString() + " not defined as a game feature.");
        }
    }

    /// <summary>
    /// Passes each id to UnlockFeature with events on, so every locked feature raises
    /// onFeatureUnlock once and already-unlocked ones stay untouched.
    /// </summary>
    public static void UnlockAllGameFeatures(bool unlock)
    {
        foreach (GameFeature gameFeature in _gameFeatures)
        {
            FeatureUnlockSystem.UnlockFeature(gameFeature.id);
        }
    }

    /// <summary>
    /// Existence check that logs nothing; call it first to avoid the error logs the Is methods
    /// write for unknown ids.
    /// </summary>
    public static bool HasGameFeature(string gameFeatureId)
    {
        foreach (GameFeature feature in _gameFeatures)
        {
            if (feature.id == gameFeatureId) return true;
        }

        return false;
    }
}

/// <summary>
/// Serializable record of one feature. OptionalField lets serialized data that lacks those fields
/// still deserialize without an error.
/// </summary>
[Serializable]
public class GameFeature
{
    public bool unlocked;

    [System.Runtime.Serialization.OptionalFieldAttribute]
    public string name = string.Empty;

    [System.Runtime.Serialization.OptionalFieldAttribute]
    public string id = string.Empty;

    [System.Runtime.Serialization.OptionalFieldAttribute]
    public string description = string.Empty;

    [System.Runtime.Serialization.OptionalFieldAttribute]
    public bool firstTime = true;

    [System.Runtime.Serialization.OptionalFieldAttribute]
    public List<string> tags = new List<string>();


    /// <summary>
    /// Parameterless constructor used by GameFeatureReward's field initializer.
    /// </summary>
    public GameFeature()
    { }

    /// <summary>
    /// Leaves tags as a new empty list; LoadFromProfile assigns the copied tags separately.
    /// </summary>
    public GameFeature(string name, string description, string id, bool unlocked, bool firstTime)
    {
        this.name = name;
        this.description = description;
        this.id = id;
        this.unlocked = unlocked;
        this.firstTime = firstTime;
    }
}
