using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// An interface to receive callbacks regarding <see cref="PumpSensorCommands.ReadCumulative"/> command.
    /// </summary>
    public interface IReadCumulativeListener : IPumpSensorProcessorListener
    {
        /// <summary>
        /// A callback to signal that cumulative data has been received.
        /// </summary>
        /// <param name="cumulative">Cumulative operating hours of the pump in 3 different speed levels, from 0..149 Hz, 150..299 Hz and 300 Hz and above.</param>
        void OnCumulativeRead(PumpSensorCumulative cumulative);
    }
}
