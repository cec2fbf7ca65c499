using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    /// Callback set for a nameplate read. Exactly one of the two callbacks below reports the
    /// outcome.
    /// </summary>
    public interface IReadNameplateListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Called when there's Nameplate data from connected SmartSensor
        /// </summary>
        void OnNameplateRead(SmartSensorNameplate nameplate);

        /// <summary>
        /// Called when there's no Nameplate data in connected SmartSensor
        /// </summary>
        void OnNoNameplateSet(SmartSensorNameplate nameplate);
    }
}
