/*
 * Sorts a sequence to follow a given key order. It builds a key-to-position map once, and the sort
 * then looks up each item's position, with unknown keys going last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InstallerAPI.Extensions
{
    /// <summary>
    ///     Class extension work with sequences
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        ///     Orders the sequence by the position of each item's key in the given key order.
        ///     Items whose key is null or not present in the key order are placed last,
        ///     keeping their original relative order.
        /// </summary>
        public static IOrderedEnumerable<T> OrderLike<T, TKey>(this IEnumerable<T> source,
                                                               IEnumerable<TKey> order,
                                                               Func<T, TKey> keySelector)
        {
            // The position map is built at once, but the sort itself runs only when the result is
            // enumerated.
            var orderDictionary = CreateOrderDictionary(order);
            // OrderBy is stable, so items with equal positions, including all unknown ones, keep
            // their original relative order.
            return source.OrderBy(item => GetItemOrder(orderDictionary, keySelector, item));
        }

        /// <summary>
        /// Numbers the keys in sequence order. A repeated key takes its last position: for order
        /// [a, b, a], a maps to 2 and b to 1, so b items sort before a items. A null key in the
        /// order list throws.
        /// </summary>
        public static Dictionary<TKey, int> CreateOrderDictionary<TKey>(IEnumerable<TKey> order)
        {
            var index = 0;
            return order.ToDictionaryDistinct(key => key, key => index++);
        }

        private static int GetItemOrder<T, TKey>(IDictionary<TKey, int> orderDictionary, Func<T, TKey> keySelector, T item)
        {
            var key = keySelector(item);
            // Null or unlisted keys map to int.MaxValue, which places them after every listed key.
            return orderDictionary.GetValueIfKeyNotNull(key, int.MaxValue);
        }

        /// <summary>
        ///     Converts the sequence into a dictionary, overwriting the existing key values.
        /// </summary>
        private static Dictionary<TKey, TValue> ToDictionaryDistinct<T, TKey, TValue>(
            this IEnumerable<T> source,
            Func<T, TKey> keySelector,
            Func<T, TValue> valueSelector,
            IEqualityComparer<TKey> keyComparer = null)
        {
            keyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
            var result = new Dictionary<TKey, TValue>(keyComparer);
            foreach (var item in source)
            {
                var key = keySelector(item);
                var value = valueSelector(item);
                // The indexer overwrites instead of throwing, so a later duplicate replaces the
                // earlier value.
                result[key] = value;
            }
            return result;
        }
    }
}
