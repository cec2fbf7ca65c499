/*
 * Holds asset property entries that can absorb another list, filling gaps without overwriting
 * values already present.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
    public class NameplateData : List<AssetPropertyResponse>
    {
        public NameplateData() : base()
        {
        }

        public NameplateData(IEnumerable<AssetPropertyResponse> collection) : base(collection)
        {
        }

        /// <summary>
        /// Each own entry takes the value of the first same-type entry only when its own is null or
        /// empty, but always takes its precision: own "230" against incoming "400" with precision 1
        /// keeps "230" and takes precision 1. A null argument changes nothing.
        /// </summary>
        public void MergeWith(NameplateData nameplate)
        {
            foreach(var item in this)
            {
                var toMerge = nameplate?.FirstOrDefault(p => p.AssetPropertyType == item.AssetPropertyType);

                if (toMerge != null )
                {
                    if (string.IsNullOrEmpty(item.AssetPropertyValue))
                    {
                    item.AssetPropertyValue = toMerge.AssetPropertyValue;
                    }
                    item.AssetPropertyPrecision = toMerge.AssetPropertyPrecision;
                }
            }

            if (nameplate != null)
            {
                // Missing types are appended as the same objects, so later edits show in both
                // lists.
                AddRange(nameplate.Where(p => !this.Any(p2 => p2.AssetPropertyType == p.AssetPropertyType)));
            }
        }

        public object SensorData { get; set; } = null;
        public string OwnerSensorId { get; set; }
    }
}
