/*
 * Pairs an asset property type name with a value of any type.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AssetPropertyValueRequest
    {
        public String AssetPropertyType { get; set; }

        public object AssetPropertyValue { get; set; }
    }
}
