using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    public static class EnumerableUtils
    {
        /// <summary>
        /// Runs the action on each element, in order.
        /// </summary>
        public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
