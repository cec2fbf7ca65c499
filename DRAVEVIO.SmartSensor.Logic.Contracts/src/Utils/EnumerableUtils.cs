using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Helpers over sequences.
    /// </summary>
    public static class EnumerableUtils
    {
        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void Foreach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Runs the asynchronous action on each item, one after another.
        /// </summary>
        public static async Task ForeachAsync<T>(this IEnumerable<T> items, Func<T, Task> action)
        {
            foreach (var item in items)
            {
                await action(item);
            }
        }

        /// <summary>
        /// Both sequences one after the other; a null sequence counts as empty.
        /// </summary>
        public static IEnumerable<T> Concat<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            return (first ?? Enumerable.Empty<T>()).Concat(second ?? Enumerable.Empty<T>());
        }

        public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Removes every item that matches.
        /// </summary>
        public static void Remove<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            foreach (var item in collection.Where(match).ToList())
            {
                collection.Remove(item);
            }
        }

        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                queue.Enqueue(item);
            }
        }

        /// <summary>
        /// The value under the key, or the type's default when the key is missing.
        /// </summary>
        public static TValue ValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }
    }
}
