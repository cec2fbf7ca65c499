using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// An interface to receive callbacks regarding <see cref="PumpSensorCommands.ReadNameplate"/> command.
    /// </summary>
    public interface IReadNameplateListener : IPumpSensorProcessorListener
    {
        /// <summary>
        /// A callback to signal that nameplate has been read.
        /// </summary>
        /// <param name="nameplate">Pump sensor's nameplate (may be null).</param>
        void OnNameplateRead(PumpSensorNameplate nameplate);

        /// <summary>
        /// A callback to signal that pump sensor has no nameplate.
        /// </summary>
        /// <remarks>This allows to access hard-set nameplate values, known internally by the sensor.</remarks>
        /// <param name="nameplate">Hard-set values of pump sensor's nameplate (may be null).</param>
        void OnNoNameplateSet(PumpSensorNameplate nameplate);
    }
}
