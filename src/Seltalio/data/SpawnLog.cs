/*
 * Keeps a static, process-wide list of text log entries and the parent transforms under which
 * enemies, chests and destructibles are placed. GetCurrentObjects gathers the direct children of
 * those three parents, so all three must be assigned before it is called.
 */
namespace Seltalio.data {
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;

    public static class SpawnLog {
        private static List<string> _log = new List<string>();

        private static List<GameObject> currentObjects;

        public static Transform destructibleParent;
        public static Transform enemyParent;
        public static Transform chestParent;

        public static void AddEntry(string logEntry) {
            _log.Add(logEntry);
        }

        /// <summary>
        /// Entries come out in the order they were added, one per line; an empty log gives an empty
        /// string.
        /// </summary>
        public static string PrintLog() {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (string s in _log) {
                stringBuilder.AppendLine(s);
            }

            return stringBuilder.ToString();
        }

        public static void PurgeLog() {
            _log = new List<string>();
        }

        /// <summary>
        /// A new list is built on every call, in the order enemies, chests, destructibles.
        /// </summary>
        public static List<GameObject> GetCurrentObjects() {
            currentObjects = new List<GameObject>();
            // A foreach over an unassigned parent throws NullReferenceException.
            foreach (Transform child in enemyParent) {
                currentObjects.Add(child.gameObject);
            }

            foreach (Transform child in chestParent) {
                currentObjects.Add(child.gameObject);
            }

            foreach (Transform child in destructibleParent) {
                currentObjects.Add(child.gameObject);
            }

            return currentObjects;
        }
    }
}
