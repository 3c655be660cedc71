/*
 * Declares a map whose values are addressed by a key pair, enumerated as key-key-value triples and
 * exposed as nested dictionaries keyed first by K.
 */
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IDoubleKeyDictionary<K, T, V>
    {
        V this[K index1, T index2] { get; set; }

        void Add(K key1, T key2, V value);

        IEnumerator<IDoubleKeyPairValue<K, T, V>> GetEnumerator();

        Dictionary<K, Dictionary<T, V>> GetOuterDictionary();

        bool Equals(IDoubleKeyDictionary<K, T, V> other);
    }
}
