using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Cumulative command listener.</para>
    /// </summary>
    public interface IReadCumulativeListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the cumulative command.</para>
        /// </summary>
        /// <param name="cumulative">Cumulative status.</param>
        void OnCumulativeRead(SmartSensorCumulative cumulative);
    }
}
