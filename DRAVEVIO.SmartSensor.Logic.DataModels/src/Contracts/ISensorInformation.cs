/*
 * Contract for a sensor's identity, authentication values and firmware version; only SensorTypeKey
 * is read-only, and all other properties are settable.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Contracts
{
    public interface ISensorInformation
    {
        string DeviceID { get; set; }

        SensorTypeKey SensorTypeKey { get; }

        string AuthenticationID { get; set; }

        string AuthenticationPassKey { get; set; }

        string FirmwareVersion { get; set; }

    }
}
