using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Read operation has the following outcomes:
    /// - OnResultUpToDate
    /// - OnBatteryRead
    /// </summary>
    public interface IReadMeasurementsListener :
        ICoMoPumpProcessorListener, IFlowEventListener<CoMoPumpMeasurementsResponse>
    {
        /// <summary>
        /// The trend data is up to date with the latest measurements performed.
        /// </summary>
        void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements);

        /// <summary>
        /// The battery voltage has been successfully read from the device.
        /// </summary>
        /// <param name="batteryVoltage">The voltage that has been read.</param>
        void OnBatteryRead(float batteryVoltage);
    }
}
