using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    /// <summary>
    /// The value type of an app configuration key and whether it travels in the package drop.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AppConfigPropertyAttribute : Attribute
    {
        public Type DataType { get; set; }

        public bool IncludeInPackageDrop { get; set; }
    }
}
