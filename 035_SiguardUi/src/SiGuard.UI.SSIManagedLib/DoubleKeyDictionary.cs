/*
 * Two-level map from a pair of keys to a value, built as an outer dictionary holding one inner
 * dictionary per first key. Add and the indexer setter share one path. It creates the inner
 * dictionary on first use and overwrites an existing pair instead of throwing. Enumeration
 * flattens both levels into fresh key-key-value records. Equality compares another instance level
 * by level through its exposed outer dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public class DoubleKeyDictionary<K, T, V> : IEnumerable<IDoubleKeyPairValue<K,T,V>>, IEquatable<IDoubleKeyDictionary<K, T, V>>, IDoubleKeyDictionary<K, T, V>
    {
        /// <summary>
        /// Scratch reference set only inside Add; nothing reads it between calls.
        /// </summary>
        private Dictionary<T, V> m_innerDictionary;

        #region VARIABLES
        private Dictionary<K, Dictionary<T, V>> OuterDictionary { get; set; }
        #endregion

        #region CONSTRUCTORS
        public DoubleKeyDictionary()
        {
            OuterDictionary = new Dictionary<K, Dictionary<T, V>>();
        }
        #endregion

        #region PUBLIC
        /// <summary>
        /// Returns the live outer dictionary, so changes a caller makes appear in this instance.
        /// </summary>
        public Dictionary<K, Dictionary<T, V>> GetOuterDictionary()
        {
            return OuterDictionary;
        }
        #endregion

        #region ADD
        /// <summary>
        /// Adding (a, b, 1) and then (a, b, 2) leaves one entry with value 2. Adding (a, c, 3) then
        /// places a second entry under a.
        /// </summary>
        public void Add(K key1, T key2, V value)
        {
            if (OuterDictionary.ContainsKey(key1))
            {
                if (OuterDictionary[key1].ContainsKey(key2))
                {
                    OuterDictionary[key1][key2] = value;
                }
                else
                {
                    m_innerDictionary = OuterDictionary[key1];
                    m_innerDictionary.Add(key2, value);
                    OuterDictionary[key1] = m_innerDictionary;
                }
            }
            else
            {
                m_innerDictionary = new Dictionary<T, V>();
                m_innerDictionary[key2] = value;
                OuterDictionary.Add(key1, m_innerDictionary);
            }
        }

        public V this[K index1, T index2]
        {
            get
            {
                // Throws KeyNotFoundException if either key is missing.
                return OuterDictionary[index1][index2];
            }
            set
            {
                Add(index1, index2, value);
            }
        }
        #endregion

        #region GET

        public IEnumerator<IDoubleKeyPairValue<K, T, V>> GetEnumerator()
        {
            //i1 is 1st level enum, i2 is 2nd level enum
            foreach (var i1  in OuterDictionary)
            {
                foreach (var i2  in i1.Value)
                {
                    // Each record is a new object, so setting its properties does not change the
                    // dictionary. The order follows Dictionary enumeration order at both levels.
                    yield return new DoubleKeyPairValue<K, T, V>(i1.Key, i2.Key, i2.Value);
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region EQUAL
        public bool Equals(IDoubleKeyDictionary<K, T, V> other)
        {
            // The outer key counts must match before any contents are compared.
            if (this.OuterDictionary.Keys.Count != other.GetOuterDictionary().Keys.Count)
                return false;

            bool result = true;
            Dictionary<T, V> otherInner;
            foreach (KeyValuePair<K, Dictionary<T, V>> item in this.OuterDictionary)
            {
                if (other.GetOuterDictionary().ContainsKey(item.Key) == false)
                    result = false;
                if (result == false)
                    break;
                
                otherInner = other.GetOuterDictionary()[item.Key];
                // The count check and the per-key lookup below together require both inner maps to
                // have the same keys. Values are compared with the default equality comparer for
                // V.
                if (otherInner.Count != item.Value.Count)
                    result = false;
                foreach (KeyValuePair<T, V> item2 in item.Value)
                {
                    if (otherInner.ContainsKey(item2.Key) == false || EqualityComparer<V>.Default.Equals(otherInner[item2.Key], item2.Value) == false)
                        result = false;
                    if (otherInner.ContainsKey(item2.Key) == false)
                        result = false;
                }
                if (result == false)
                    break;
            }

            return result;
        }
        #endregion
    }

    public class DoubleKeyPairValue<K, T, V> : IDoubleKeyPairValue<K, T, V>
    {
        public DoubleKeyPairValue(K key1, T key2, V value)
        {
            Key1 = key1;
            Key2 = key2;
            Value = value;
        }

        public K Key1
        {
            get;
            set;
        }
        public T Key2
        {
            get;
            set;
        }
        public V Value
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Joins both keys and the value with " - ".
            return Key1.ToString() + " - " + Key2.ToString() + " - " + Value.ToString();
        }
    }
}
