/*
 * Wraps a List so that reads at or past the end return the element type's default instead of
 * throwing, while construction and writes go to the base list.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Helpers
{
    public class XamlSafeList<T> : List<T>
    {
        #region Constructors

        public XamlSafeList() : base()
        {
        }

        public XamlSafeList(IList<T> list) : base()
        {
            if (list != null)
            {
                AddRange(list);
            }
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Hides the List indexer rather than overriding it, so this check applies only through a
        /// XamlSafeList reference.
        /// </summary>
        public new T this[int index]
        {
            get
            {
                if (index >= base.Count)
                {
                    return default(T);
                }

                return base[index];
            }
            set
            {
                base[index] = value;
            }
        }
        #endregion Properties
    }
}
