/*
 * Keeps a global registry of named Trigger2 objects, each with a listener delegate, so code can
 * look up, execute or notify a trigger by name. AddTrigger creates the listener slot that
 * AddListener and RemoveListener need, and Invoke calls whatever delegate that slot holds.
 * RemoveTrigger and the purge run by AddTrigger remove a name from both tables together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteVan
{
    public static class TriggerGlobals
    {
        private static Dictionary<string, Trigger2> _triggers = new Dictionary<string, Trigger2>();
        /// <summary>
        /// Has one slot per registered name; a null value means the name is registered but nothing
        /// is listening yet.
        /// </summary>
        private static Dictionary<string, Callback> _eventTable = new Dictionary<string, Callback>();

        /// <summary>
        /// Registering a name that already exists replaces the trigger and resets its slot to null,
        /// so listeners added earlier are dropped: AddListener("door", h) followed by
        /// AddTrigger("door", t) means Invoke("door") no longer calls h.
        /// </summary>
        public static void AddTrigger(string name, Trigger2 trigger)
        {
            NullCheckLists();

            lock (_triggers)
            {
                // Removing first lets Add succeed when the name is already present, where Add
                // alone would throw.
                _triggers.Remove(name);
                _triggers.Add(name, trigger);
            }
            //Add trigger to the "event table" where scripts that want to listen to the trigger can add itself as a listener
            lock (_eventTable)
            {
                if (!_eventTable.ContainsKey(name))
                {
                    _eventTable.Add(name, null);
                }
                else
                {
                    _eventTable[name] = null;
                }
            }
        }

        public static void RemoveTrigger(string name)
        {
            lock (_triggers)
            {
                if (_triggers.ContainsKey(name))
                {
                    _triggers.Remove(name);
                }
            }

            lock (_eventTable)
            {
                if (_eventTable.ContainsKey(name))
                {
                    _eventTable.Remove(name);
                }
            }
        }

        public static bool Exists(string globalName)
        {
            return _triggers.ContainsKey(globalName) && _triggers[globalName] != null;
        }

        public static void Invoke(string globalName)
        {
            Callback thisEvent;
            // Unknown names and names with no listeners do nothing.
            if (_eventTable.TryGetValue(globalName, out thisEvent))
            {
                if (thisEvent != null) thisEvent();
            }
        }

        public static void ExecuteTrigger(string globalName)
        {
            // A registered but destroyed trigger is skipped here; destroyed triggers compare equal
            // to null.
            if (_triggers.ContainsKey(globalName) && _triggers[globalName] != null)
            {
                _triggers[globalName].ExecuteTrigger();
            }
        }

        public static void AddListener(string globalName, Callback handler)
        {
            lock (_eventTable)
            {
                // A handler for a name that AddTrigger has not registered is silently ignored, so
                // the trigger must be added first.
                if (_eventTable.ContainsKey(globalName))
                {
                    _eventTable[globalName] += handler;
                }
            }
        }

        public static void RemoveListener(string globalName, Callback handler)
        {
            lock (_eventTable)
            {
                if (_eventTable.ContainsKey(globalName))
                {
                    // Removing a handler that was never added leaves the delegate unchanged;
                    // removing the last one sets the slot back to null.
                    _eventTable[globalName] -= handler;
                }
            }
        }

        /// <summary>
        /// Matches on each trigger's id rather than on the dictionary key, returning the first
        /// match in enumeration order, or null if none matches.
        /// </summary>
        public static Trigger2 GetTrigger(string globalName)
        {
            foreach (KeyValuePair<string, Trigger2> pair in _triggers)
            {
                Trigger2 trigger = pair.Value;
                if (trigger != null && trigger.id.Equals(globalName))
                {
                    return trigger;
                }
            }
            return null;
        }

        private static void NullCheckLists()
        {
            // Keys are gathered first because a Dictionary cannot change while it is being
            // enumerated.
            List<string> deleteList = new List<string>();
            foreach (KeyValuePair<string, Trigger2> pair in _triggers)
            {
                if (pair.Value == null)
                {
                    deleteList.Add(pair.Key);
                }
            }

            while (deleteList.Count > 0)
            {
                string key = deleteList[0];
                _triggers.Remove(key);
                _eventTable.Remove(key);
                deleteList.RemoveAt(0);
            }
        }
    }
}
