using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    /// Callback set for a trend read, which runs from start through progress to end.
    /// </summary>
    public interface IReadTrendListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// expectedCount is the number of trends announced before any progress arrives.
        /// </summary>
        void OnTrendStart(int expectedCount);
        /// <summary>
        /// Each parsed trend is passed as it arrives, together with its position out of total.
        /// </summary>
        void OnTrendProgress( SmartSensorTrend trend, int current, int total);

        /// <summary>
        /// Called when the SensorProcessor found all expected trends successfully.
        /// </summary>
        /// <param name="trends">Complete list of all trends.</param>
        void OnTrendEnd(IEnumerable<SmartSensorTrend> trends);
    }
}
