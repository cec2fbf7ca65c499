/*
 * Lazily creates and caches one instance per concrete type through Instance<T>, so repeated calls
 * for the same T return the same object.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    using System;
    using System.Collections.Generic;

    internal class SingletonClass<DerivedClass> where DerivedClass : class
    {
        /// <summary>
        /// Static fields of a generic class are separate for each type argument, so each
        /// DerivedClass has its own map, keyed further by T.
        /// </summary>
        private static Dictionary<Type, object> identityMap;

        private int instanceCount;

        protected SingletonClass()
        {
            if (++instanceCount > 1)
                throw new NotSupportedException(string.Format("Each class derived from {0} must be singleton. ", typeof(DerivedClass).Name));
        }

        public static T Instance<T>() where T : class, DerivedClass, new()
        {
            if (identityMap == null)
                identityMap = new Dictionary<Type, object>();

            var instanceType = typeof(T);
            if (identityMap.ContainsKey(instanceType))
            {
                return identityMap[instanceType] as T;
            }

            var instance = new T();
            identityMap.Add(instanceType, instance);
            return instance;
        }
    }
}
