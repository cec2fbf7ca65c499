/*
 * Backs properties with a string-keyed dictionary so they need no fields. Get and Set receive the
 * calling property's name through CallerMemberName. Every store, whether it adds a key or replaces
 * a value, raises PropertyChanged for that key on the main thread through NotifyPropertyChanged.
 * The non-generic class fixes the value type to object.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers
{
    public class ObservableDictionary : ObservableDictionary<object>
    {
       
    }

    public class ObservableDictionary<T> : NotifyPropertyChanged where T : class
    {
        #region Get / Set

        public T2 Get<T2>([CallerMemberName] string propertyName = null) where T2 : T
        {
            var val = this[propertyName];
            // A missing key, a null name or a value of another type gives default(T2); for
            // TimeSpan that is TimeSpan.Zero.
            return val is T2 ? (T2)val : default(T2);
        }

        // sets a given value -> use:
        // Set(value, "PropertyName");
        public void Set<T2>(T2 value, [CallerMemberName] string propertyName = null) where T2 : T
        {
            // With a null name nothing is stored and no event is raised.
            if (propertyName != null)
                this[propertyName] = value;
        }

        #endregion

        Dictionary<string, T> _dictionary = new Dictionary<string, T>();
        void InvokeMapChanged(object subject, string key)
        {
            OnPropertyChanged(key);
        }

        /// <summary>
        /// Any key object is turned into its ToString form before lookup.
        /// </summary>
        T this[object keyObj]
        {
            get
            {
                if (keyObj != null)
                {
                    var key = keyObj.ToString();
                    // Return the value in _dictionary
                    if (_dictionary.ContainsKey(key))
                        return _dictionary[key];
                }
                return default(T);
            }
            set
            {
                if (keyObj != null)
                {
                    var key = keyObj.ToString();

                    if (_dictionary.ContainsKey(key))
                    {
                        var oldValue = _dictionary[key];
                        _dictionary[key] = value;
                        // Raises the notice even when the new value equals the old one.
                        InvokeMapChanged(oldValue, key);
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }
        }

        // Add an item
        void Add(string key, T value)
        {
            _dictionary.Add(key, value);
            InvokeMapChanged(value, key);
        }
    }
}
