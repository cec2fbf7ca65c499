using System;
using System.Collections.Generic;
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
    }
}
