using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Calibrated data command listener.</para>
    /// </summary>
    public interface IReadCalibratedDataListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the read calibrated data command.</para>
        /// </summary>
        void OnCalibratedDataRead(SmartSensorCalibratedData data);

        /// <summary>
        ///     <para>This method is called if calibrated data was not set.</para>
        /// </summary>
        void OnCalibratedDataNotSet();
    }
}
