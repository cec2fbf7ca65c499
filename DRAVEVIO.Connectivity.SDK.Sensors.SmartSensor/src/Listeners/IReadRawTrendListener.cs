using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    /// Callback set for a raw trend read, which runs from start through progress to end.
    /// </summary>
    public interface IReadRawTrendListener :ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        void OnRawTrendStart();

        /// <summary>
        /// Reports how far the raw trend transfer has got out of total.
        /// </summary>
        void OnRawTrendProgress(int current, int total);

        /// <summary>
        /// Called when the SensorProcessor found all expected trends successfully.
        /// </summary>
        /// <param name="result">Complete data for all trends.</param>
        void OnRawTrendEnd(byte[] result);

    }
}
