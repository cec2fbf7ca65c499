/*
 * Turns a data type key string into a NameplateDataType through a fixed lookup table, falling back
 * to Undefined for anything unknown.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class NameplateDataTypeConverter
    {
        /// <summary>
        /// Keys match exactly, so "decimal" or "datetime" fall through to Undefined.
        /// </summary>
        private static readonly Dictionary<string, NameplateDataType> _assetIcons = new Dictionary<string, NameplateDataType>
            {
                {"Identifier", NameplateDataType.Identifier},
                {"Decimal", NameplateDataType.Decimal},
                {"String", NameplateDataType.String},
                {"Epochtime", NameplateDataType.Epochtime},
                {"DateTime", NameplateDataType.DateTime}
            };

        /// <summary>
        /// Keys are case-sensitive; null or unknown keys map to Undefined.
        /// </summary>
        public static NameplateDataType ToNameplateDataType(string dataTypeKey)
        {
            // The null check must come first, because Dictionary.ContainsKey throws
            // ArgumentNullException on a null key.
            if (dataTypeKey != null && _assetIcons.ContainsKey(dataTypeKey))
            {
                return _assetIcons[dataTypeKey];
            }
            
            return NameplateDataType.Undefined;
        }
    }
}
