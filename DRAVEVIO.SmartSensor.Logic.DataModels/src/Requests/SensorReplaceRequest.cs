/*
 * Request body for replacing a sensor: the new identifier, type and firmware version, and whether
 * the subscription is updated.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class SensorReplaceRequest
    {
        public string SensorIdentifier { get; set; }

        public int SensorTypeId { get; set; }

        public bool UpdateSubscription { get; set; }

        public string FirmwareVersion { get; set; }
    }
}
