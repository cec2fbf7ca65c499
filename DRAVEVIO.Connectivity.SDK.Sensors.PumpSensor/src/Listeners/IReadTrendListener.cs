using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// An interface to receive callbacks regarding <see cref="PumpSensorCommands.ReadTrend"/> command.
    /// </summary>
    public interface IReadTrendListener : IPumpSensorProcessorListener
    {
        /// <summary>
        /// A callback to signal the start of trend reading operation.
        /// </summary>
        /// <param name="expectedCount">Number of expected trend packages.</param>
        void OnTrendStart(int expectedCount);

        /// <summary>
        /// A callback to receive status of trend reading operation.
        /// </summary>
        /// <param name="trend">Trend read.</param>
        /// <param name="current">Current trend package number.</param>
        /// <param name="total">Number of expected trend packages.</param>
        void OnTrendProgress(PumpSensorTrend trend, int current, int total);

        /// <summary>
        /// A callback to signal the completion of trend reading operation.
        /// </summary>
        /// <param name="trends">A collection of all successfully read trends.</param>
        void OnTrendEnd(IEnumerable<PumpSensorTrend> trends);
    }
}
