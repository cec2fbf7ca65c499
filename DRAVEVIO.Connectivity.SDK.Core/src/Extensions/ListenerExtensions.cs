using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class ListenerExtensions
    {
        /// <summary>
        /// Dispatch an event based on the eventmethod to all the listeners
        /// </summary>
        /// <typeparam name="TListener"></typeparam>
        /// <param name="listeners"></param>
        /// <param name="eventMethod"></param>
        public static void DispatchEvents<TListener>(this IEnumerable<TListener> listeners, Action<TListener> eventMethod) where TListener : IListener
        {
            if (listeners != null)
            {
                // Takes a snapshot with ToList, so listeners may add or remove themselves during
                // dispatch without breaking the loop.
                foreach (var listener in listeners.ToList())
                {
                    try
                    {
                        eventMethod?.Invoke(listener);
                    }
                    catch (Exception) { /*CALLBACK ERRORS ARE SKIPPED*/}
                }
            }
        }

        /// <summary>
        /// Dispatch an event based on the eventmethod to all the listeners associated with the key on the list of listeners
        /// </summary>
        /// <typeparam name="TListener"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="listeners"></param>
        /// <param name="key"></param>
        /// <param name="eventMethod"></param>
        public static void DispatchEvents<TListener, TKey>(this IDictionary<TKey, List<TListener>> listeners, TKey key, Action<TListener> eventMethod) where TListener : IListener
        {
            if (listeners != null && listeners.ContainsKey(key))
            {
                try  { listeners[key].DispatchEvents(eventMethod); }
                catch (Exception) { /*CALLBACK ERRORS ARE SKIPPED */}
            }
        }
    }
}
