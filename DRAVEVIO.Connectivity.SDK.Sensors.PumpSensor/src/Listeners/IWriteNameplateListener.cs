using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// An interface to receive callbacks regarding <see cref="PumpSensorCommands.WriteNameplate"/> command.
    /// </summary>
    public interface IWriteNameplateListener : IPumpSensorProcessorListener
    {
        /// <summary>
        /// A callback to signal that nameplate has been successfully written.
        /// </summary>
        void OnNameplateWriteSuccess();
    }
}
