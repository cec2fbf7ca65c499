using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    /// <summary>
    /// The ADFS claim text an enumeration member stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ADFSClaimValueAttribute : Attribute
    {
        public ADFSClaimValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
