/*
 * Base for enum-like classes identified by string IDs. CreateValue makes a new instance whose ID
 * defaults, through CallerMemberName, to the name of the calling member; an explicit null throws.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    using System;
    using System.Runtime.CompilerServices;

    public abstract class ExtendableEnum<T> where T : ExtendableEnum<T>, new()
    {
        public string ID { get; private set; }

        protected ExtendableEnum() { }

        protected static T CreateValue([CallerMemberName]string id = null)
        {
            if (id == null)
            {
                throw new NotSupportedException("ID cannot be null");
            }

            var item = new T();
            item.ID = id;
            return item;
        }
    }
}
