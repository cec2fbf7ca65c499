/*
 * Callback contract for raw data reads, joining the processor, command-error and byte-array
 * flow-event listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IReadRawDataListener :
        ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>, IFlowEventListener<byte[]>
    {
        /// <summary>
        /// Reports progress as current out of total.
        /// </summary>
        void OnReadRawDataProgress(int current, int total);
    }
}
