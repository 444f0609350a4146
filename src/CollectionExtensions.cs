/*
 * Adds a key-value pair to any IDictionary only when the key is absent, so the first value stored
 * for a key is kept and later ones are ignored.
 */
using System;
using System.Collections.Generic;

namespace Elsaria.GoogleGroups.Client
{
    public static class CollectionExtensions
    {
        public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            // Returns false without overwriting the existing value, which lets callers skip
            // duplicates silently.
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
                return true;
            }

            return false;
        }
    }
}
