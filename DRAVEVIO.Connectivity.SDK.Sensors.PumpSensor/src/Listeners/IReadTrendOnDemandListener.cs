using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// An interface to receive callbacks regarding <see cref="PumpSensorCommands.ReadTrendOnDemand"/> command.
    /// </summary>
    public interface IReadTrendOnDemandListener : IPumpSensorProcessorListener
    {
        /// <summary>
        /// A callback to signal that trend on demand has been recorded.
        /// </summary>
        /// <param name="trend">A trend that has been recorded recently.</param>
        void OnTrendOnDemandRead(PumpSensorTrend trend);
    }
}
