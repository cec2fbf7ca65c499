/*
 * One measurement point: a value of any type, an optional creation time and an optional
 * calibration.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;

    public class MeasurementValueResponse
    {
        public object MeasurementValue { get; set; }

        public DateTime? MeasurementCreated { get; set; }

        public double? MeasurementCalibration { get; set; }
    }
}
