/*
 * Marks a property whose value is mapped as bytes; Type gives the object type to rebuild when
 * deserializing.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializeAttribute : Attribute
    {
        public SerializeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type
        {
            get;
        }
    }
}
