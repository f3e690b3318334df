/*
 * Lookup helpers that return a fallback instead of throwing, plus conversion of key-value pairs
 * into a Dictionary.
 */
using System.Collections.Generic;
using System.Linq;

namespace InstallerAPI.Extensions
{
    /// <summary>
    /// Class extension work with dictionaries
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Use it like:
        /// <code>dictionary.GetValueIfKeyNotNull(key)</code>
        /// </summary>
        public static TValue GetValueIfKeyNotNull<TKey, TValue>(
            this IDictionary<TKey, TValue> source, TKey key, TValue defaultValue = default(TValue))
        {
            // Dictionary.TryGetValue throws on a null key, so a null key returns the fallback
            // without a lookup. For value-type keys this test is always false.
            return key == null ? defaultValue : GetValueOrDefault(source, key, defaultValue);
        }

        /// <summary>
        /// Use it like:
        /// <code>dictionary.GetValueOrDefault(key)</code>
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(
            this IDictionary<TKey, TValue> source, TKey key, TValue defaultValue = default(TValue))
        {
            TValue value;
            // A key that is present returns its stored value even when that value equals the
            // fallback; a null source throws.
            return !source.TryGetValue(key, out value) ? defaultValue : value;
        }

        /// <summary>
        /// Converts a sequence of <see cref="KeyValuePair{TKey,TValue}"/> into dictionary
        /// </summary>
        /// <typeparam name="TKey">Key type</typeparam>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="source">Source sequence</param>
        /// <returns>The filled with key-values dictionary</returns>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> source)
        {
            // Uses the key type's default equality.
            return ToDictionary(source, EqualityComparer<TKey>.Default);
        }

        /// <summary>
        /// Converts a sequence of <see cref="KeyValuePair{TKey,TValue}"/> into dictionary
        /// </summary>
        /// <typeparam name="TKey">Key type</typeparam>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="source">Source sequence</param>
        /// <param name="comparer">Key comparer</param>
        /// <returns>The filled with key-values dictionary</returns>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> source,
            IEqualityComparer<TKey> comparer)
        {
            // Calls LINQ's three-argument ToDictionary, not this overload, so there is no
            // recursion; duplicate keys throw ArgumentException.
            return source.ToDictionary(pair => pair.Key, pair => pair.Value, comparer);
        }
    }
}
