/*
 * Wraps sensor feature entries with a typed view of the measured-current entry, plus a calibrated
 * speed kept outside the list.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network;
using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
    public class SensorCalibratedData : List<SensorFeatureValueRequest>
    {
        public SensorCalibratedData() : base() { }

        public SensorCalibratedData(IEnumerable<SensorFeatureValueRequest> collection) : base(collection) { }

        public float MeasuredCurrent
        {
            get
            {
                // The stored value is turned into invariant text and parsed back. A missing entry
                // gives empty text, and that or any unparsable text reads as 0; group separators
                // are accepted, so "1,234.5" reads as 1234.5.
                float.TryParse(
                    Convert.ToString(Find(p => p.FeatureKey == SensorFeatureConstants.MeasuredCurrent)?.FeatureValue, CultureInfo.InvariantCulture),
                    NumberStyles.Number,
                    CultureInfo.InvariantCulture,
                    out var value);

                return value;
            }
            set
            {
                var feature = Find(p => p.FeatureKey == SensorFeatureConstants.MeasuredCurrent);

                // The first set adds the entry and later sets overwrite it, stamping the current
                // UTC time either way; the value is stored as a float, not as text.
                if (feature == null)
                {
                    Add(new SensorFeatureValueRequest
                    {
                        FeatureKey = SensorFeatureConstants.MeasuredCurrent,
                        FeatureValue = value,
                        TimeStamp = DateTime.UtcNow
                    });
                }
                else
                {
                    feature.FeatureValue = value;
                    feature.TimeStamp = DateTime.UtcNow;
                }
            }
        }
        public float CalibratedSpeed { get; set; }
        public object SensorData { get; set; } = null;
    }
}
