/*
 * Holds NPC dialog entries as one list per category in a ScriptableObject asset, which the
 * datasource property loads lazily from Resources. Lookups choose a list by category, with Any
 * resolving to a random category, then return a random entry or the first entry whose key matches.
 * Quest and Xariel keys are built from a prefix plus two-digit chapter and number fields.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data
{
    /// <summary>
    /// A key and text pair; Multiline shows the text as a multi-line box in the inspector.
    /// </summary>
    [System.Serializable]
    public class NpcDialog
    {
        public string key;
        [Multiline]
        public string text;
    }

    public class NpcDialogData : ScriptableObject
    {
        #region MODEL

        /// <summary>
        /// Order matters: Any is index 0, and the random pick and ClearAll start at index 1 to skip
        /// it.
        /// </summary>
        public enum Category
        {
            Any,
            Generic,
            Unique,
            Quest,
            XarielQuest,
            OTHER
        }

        public const string QUEST_KEY_PREFIX            = "Quest";      //Quest00:00

        public const string XARIEL_INTRO_KEY_PREFIX     = "XarielQuestIntro_";
        public const string XARIEL_OUTRO_KEY_PREFIX     = "XarielQuestOutro_";

        public System.Collections.Generic.List<NpcDialog> generic;
        public System.Collections.Generic.List<NpcDialog> unique;
        public System.Collections.Generic.List<NpcDialog> quest;
        public System.Collections.Generic.List<NpcDialog> xarielQuest;

        #endregion

        #region MONOBEHAVIOUR


        #endregion

        #region METHODS
        public System.Collections.Generic.List<NpcDialog> GetListForCategory(Category category)
        {
            switch (category)
            {
                case Category.Generic: return generic;
                case Category.Unique: return unique;
                case Category.Quest: return quest;
                case Category.XarielQuest: return xarielQuest;

                // Range(1, 6) on integers returns 1 to 5; an OTHER roll lands in this default case
                // again and re-rolls until a listed category comes up.
                default: return GetListForCategory((Category)UnityEngine.Random.Range(1, System.Enum.GetValues(typeof(Category)).Length));
            }
        }

        /// <summary>
        /// An empty or null key gives a random entry; otherwise the first exact key match, or null,
        /// so with duplicate keys the first one wins.
        /// </summary>
        public NpcDialog Get(Category category, string key = null)
        {
            var dialogs = GetListForCategory(category);
            if (string.IsNullOrEmpty(key))
            {
                return dialogs.GetRandomElement();
            }
            else
            {
                foreach (var dialog in dialogs)
                {
                    if (dialog.key == key)
                        return dialog;
                }
                return null;
            }
        }

        public void ClearAll()
        {
            Category[] cats = (Category[])System.Enum.GetValues(typeof(Category));
            // Starts at 1 so Any isn't passed in and doesn't trigger a random pick.
            for (int i = 1; i < cats.Length; i++)
            {
                GetListForCategory(cats[i]).Clear();
            }
        }

        public bool HasKey(Category category, string key)
        {
            var dialogs = GetListForCategory(category);
            foreach (var dialog in dialogs)
            {
                if (dialog.key == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Will return true if there is dialog for specified quest index.
        /// </summary>
        public bool HasKeyForQuest(int chapter, int number)
        {
            string key = GetKeyForQuest(chapter, number);
            if (HasKey(NpcDialogData.Category.Quest, key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches the quest list directly, giving the same result as HasKey with Category.Quest.
        /// </summary>
        public bool IsKeyForQuest(string key)
        {
            foreach (var d in quest)
            {
                if (d.key == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Calling this with values of a quest that has not message returns same as calling with values of a quest that has.
        /// The quest may have already been played at this point.
        /// </summary>
        public string GetKeyForQuest(int chapter, int number)
        {
            // Chapter 3, number 7 gives "Quest03:07"; values of 100 or more print three digits.
            return "{0}{1:d2}:{2:d2}".Populate(QUEST_KEY_PREFIX, chapter, number);
        }

        public string GetKeyForXarielIntro(int chapter)
        {
            // The chapter is zero-based here: chapter 0 gives "XarielQuestIntro_01".
            return "{0}{1:d2}".Populate(XARIEL_INTRO_KEY_PREFIX, chapter + 1);
        }

        public string GetKeyForXarielOutro(int chapter)
        {
            return "{0}{1:d2}".Populate(XARIEL_OUTRO_KEY_PREFIX, chapter + 1);
        }

        #endregion

        #region STATIC
        private static NpcDialogData _datasource;
        /// <summary>
        /// Loaded once from the path given by Resource.GetResourcePath and cached; it stays null if
        /// the asset isn't found.
        /// </summary>
        public static NpcDialogData datasource
        {
            get
            {
                if (_datasource == null)
                {
                    _datasource = Resources.Load<NpcDialogData>(global::Seltalio.UI.Resource.GetResourcePath("NpcDialogData", global::Seltalio.UI.Resource.Type.Data));
                }
                return _datasource;
            }
        }

        #endregion
    }
}
