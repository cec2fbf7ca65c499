/*
 * Groups what a firmware offers under its id: measurement types, sensor features and typed
 * firmware properties, each as a list.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class FirmwareDetailsResponse
    {
        public int FirmwareID { get; set; }

        public IList<FirmwareMeasurementTypeResponse> MeasurementTypes { get; set; }

        public IList<FirmwareSensorFeatureResponse> SensorFeatures { get; set; }

        public IList<FirmwarePropertyResponse> FirmwareProperties { get; set; }
    }
}
