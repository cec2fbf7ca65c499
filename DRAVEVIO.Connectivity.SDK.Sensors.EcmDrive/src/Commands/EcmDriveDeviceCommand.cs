/*
 * Binds the core device command base to the ECM drive device type and limits listeners to the ECM
 * drive processor listener interface.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands
{
    public class EcmDriveDeviceCommand<TListener, TInput, TOutput> : DeviceCommandBase<EcmDriveDeviceType, TListener, TInput, TOutput> where TListener : IEcmDriveProcessorListener
    {
        /// <summary>
        /// Internal, so only this library can create commands; EcmDriveCommands does it through
        /// New.
        /// </summary>
        internal EcmDriveDeviceCommand(System.Type processorType, bool isConnectionRequired) : base(processorType, isConnectionRequired)
        {
        }
    }
}
