/*
 * Wraps sensor feature entries with a typed view of the measurement interval and records through
 * IsModifiedFlag when that view is changed.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network;
using System.Collections.Generic;
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
    public class SensorConfigData : List<SensorFeatureValueRequest>
    {
        public SensorConfigData() : base() { }

        public SensorConfigData(IEnumerable<SensorFeatureValueRequest> collection) : base(collection) { }

        public TimeSpan MeasurementInterval
        {
            get
            {
                // The stored number is minutes, so 15.0 reads as 15 minutes, and a missing or null
                // value reads as TimeSpan.Zero.
                return ((double?)(Find(p => p.FeatureKey == SensorFeatureConstants.MeasurementInterval)?.FeatureValue)) 
                    is double measurementInterval
                    ? TimeSpan.FromMinutes(measurementInterval)
                    : TimeSpan.Zero;
            }
            set
            {
                // Writing the current value does nothing, so setting TimeSpan.Zero when no entry
                // exists adds nothing and leaves the flag unset.
                if (value != MeasurementInterval)
                {
                    // Nothing in this class clears the flag once it is set.
                    IsModifiedFlag = true;

                    var feature = Find(p => p.FeatureKey == SensorFeatureConstants.MeasurementInterval);

                    if (feature == null)
                    {
                        // TotalMinutes keeps fractions: 1 hour 30 minutes is stored as 90, and 90
                        // seconds as 1.5.
                        Add(new SensorFeatureValueRequest
                        {
                            FeatureKey = SensorFeatureConstants.MeasurementInterval,
                            FeatureValue = value.TotalMinutes,
                            TimeStamp = DateTime.UtcNow
                        });
                    }
                    else
                    {
                        feature.FeatureValue = value.TotalMinutes;
                        feature.TimeStamp = DateTime.UtcNow;
                    }
                }
            }
        }
        public bool IsModifiedFlag { get; set; }
        public object SensorData { get; set; } = null;
        public short TagUptimeCount { get; set; }
        public short TagLifetimeCount { get; set; }
    }
}
