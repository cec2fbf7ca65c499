/*
 * Carries a batch of feature values for one sensor, which is identified by unique id, identifier
 * and type.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class SensorFeatureRequest
    {
        public string UniqueId { get; set; }

        public string SensorIdentifier { get; set; }

        public int SensorTypeId { get; set; }

        public IList<SensorFeatureValueRequest> Features { get; set; }
    }

    public class SensorFeatureValueRequest
    {
        public string FeatureKey { get; set; }

        public object FeatureValue { get; set; }

        public DateTime TimeStamp { get; set; }

        public int FeatureKeySequenceNo { get; set; }

        /// <summary>
        /// Two values are equal when key and timestamp match; value and sequence number are
        /// ignored. A hash-based set therefore keeps one entry per key and timestamp.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as SensorFeatureValueRequest;
            if (other == null)
            {
                return false;
            }
            return FeatureKey == other.FeatureKey && this.TimeStamp == other.TimeStamp;
        }

        public override int GetHashCode()
        {
            // XORs the key's hash (0 for a null key) with the timestamp's hash, which keeps it
            // consistent with Equals.
            return (FeatureKey?.GetHashCode() ?? 0) ^ TimeStamp.GetHashCode();
        }
    }
}
