/*
 * A single reading typed as object, with an optional creation time and an optional calibration
 * value.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementValueResponseDTO : BaseDTO
    {
        public object measurementValue { get; set; }
        public DateTime? measurementCreated { get; set; }
        public double? measurementCalibration { get; set; }
    }
}
