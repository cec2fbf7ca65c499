/*
 * Callbacks for a measurements read: flow events that carry the measurements response, plus
 * notices for an up-to-date result and for a battery voltage reading.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadMeasurementsListener : ICoMoMotorProcessorListener, IFlowEventListener<CoMoMotorMeasurementsResponse>
    {
        void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements);
        void OnBatteryRead(float batteryVoltage);
    }
}
