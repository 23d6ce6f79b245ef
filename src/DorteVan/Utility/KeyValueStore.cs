/*
 * Stores string keys with values in a Hashtable and converts them to and from a flat text form of
 * key:value pairs separated by '|'. Load replaces all content from such text, and Save writes it
 * back out. The typed Add and Get overloads store values and parse them back on read, returning
 * the given default when the key is absent.
 */
using System;
using System.Collections;

namespace DorteVan.Utility
{
    public class KeyValueStore
    {
        /// <summary>
        /// Values are strings, or boxed numbers when Add overwrites an existing key; every Get
        /// reads them through ToString, so both forms work.
        /// </summary>
        private Hashtable _Data = new Hashtable();

        public KeyValueStore()
        {

        }

        public void Clear()
        {
            _Data.Clear();
        }


        /// <summary>
        /// Example: 'hp:10|name:x|junk' gives hp→10 and name→x. 'junk' has no ':' and is skipped,
        /// and 'a:b:c' stores key a with value b. data must not be null.
        /// </summary>
        public void Load(string data)
        {
            _Data.Clear();
            string[] Tokens = data.Split('|');
            foreach (string token in Tokens)
            {
                string[] PairTokens = token.Split(':');
                if (PairTokens.Length > 1)
                {
                    // Hashtable.Add throws ArgumentException on a repeated key, so text naming the
                    // same key twice stops partway, keeping the pairs added before it.
                    _Data.Add(PairTokens[0], PairTokens[1]);
                }
            }
        }

        public string Save()
        {
            string Data = string.Empty;
            int i = 0;
            foreach (DictionaryEntry p in _Data)
            {
                // Every pair ends with '|', so the output has a trailing separator that Load skips
                // as a one-part token. Pair order follows Hashtable enumeration, not insertion
                // order.
                Data += p.Key + ":" + p.Value + "|";
                i++;
            }

            return Data;
        }


        public void Add(string key, int val)
        {
            if (_Data.Contains(key))
            {
                _Data[key] = val;
            }
            else
            {
                _Data.Add(key, val.ToString());
            }
        }

        public void Add(string key, string val)
        {
            if (_Data.Contains(key))
            {
                _Data[key] = val;
            }
            else
            {
                _Data.Add(key, val.ToString());
            }
        }

        public void Add(string key, float val)
        {
            if (_Data.Contains(key))
            {
                _Data[key] = val;
            }
            else
            {
                _Data.Add(key, val.ToString());
            }
        }


        public int Get(string key, int defaultValue = 0)
        {
            if (_Data.Contains(key))
            {
                // int.Parse throws FormatException when the stored text is not an integer.
                return int.Parse(_Data[key].ToString());
            }

            return defaultValue;
        }

        public string Get(string key, string defaultValue = "")
        {
            if (_Data.Contains(key))
            {
                return _Data[key].ToString();
            }

            return defaultValue;
        }

        public float Get(string key, float defaultValue = 0.0f)
        {
            if (_Data.Contains(key))
            {
                return float.Parse(_Data[key].ToString());
            }

            return defaultValue;
        }
    }
}
