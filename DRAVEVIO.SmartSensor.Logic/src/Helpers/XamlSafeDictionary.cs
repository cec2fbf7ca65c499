using DRAVEVIO.SmartSensor.Logic.Contracts.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Helpers
{
    /// <summary>
    /// Converts a Dictionary into something that could be used properly in DataBindings, XAML and similar.
    /// It is because bindings are not able to point at an indexer of the dictionary.
    /// </summary>
    public class XamlSafeDictionary<K, V> : XamlSafeList<V>, IXamlSafeDictionary<V>
    {
        #region Data

        /// <summary>
        /// Values are keyed by the string form of each original key, so bindings can address them
        /// by name.
        /// </summary>
        private IDictionary<string, V> _dictionary = null;

        #endregion Data

        #region Constructors

        public XamlSafeDictionary() : base()
        {
            _dictionary = new Dictionary<string, V>();
        }

        /// <summary>
        /// The values are also copied into the base list so they can be bound by position. A null
        /// dictionary gives an empty list.
        /// </summary>
        public XamlSafeDictionary(IDictionary<K, V> dictionary) : base(ToList(dictionary))
        {
            // Keys are converted with ToString(); two keys with the same text make ToDictionary
            // throw.
            _dictionary = dictionary?.ToDictionary(p => p.Key.ToString(), p => p.Value) ?? new Dictionary<string, V>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Hides the list indexer for string keys so a binding path can name an entry directly.
        /// </summary>
        public new V this[string key]
        {
            get
            {
                // A missing key returns default(V) instead of throwing, so a binding to an absent
                // entry shows an empty value.
                if (!this._dictionary.ContainsKey(key))
                {
                    return default(V);
                }

                return _dictionary[key];
            }
            set
            {
                // Only the keyed dictionary is updated here; the base list keeps the values it was
                // built with.
                _dictionary[key] = value;
            }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Copies the values from the dictionary to List.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        private static IList<V> ToList(IDictionary<K, V> dictionary)
        {
            // Order follows the dictionary's enumeration; the keys are dropped.
            return dictionary?.Select(p => p.Value).ToList();
        }

        #endregion Private Methods

        /// <summary>
        /// Lets a plain Dictionary be assigned wherever this wrapper is expected, copying it
        /// through the constructor.
        /// </summary>
        public static implicit operator XamlSafeDictionary<K, V>(Dictionary<K, V> dictionary)
        {
            return new XamlSafeDictionary<K, V>(dictionary);
        }
    }
}
