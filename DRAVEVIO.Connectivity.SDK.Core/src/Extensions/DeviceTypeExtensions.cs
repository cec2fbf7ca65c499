/*
 * Resolves a device type's configuration through ConfigResolver, and reads the device type's
 * communication type from that same configuration.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class DeviceTypeExtensions
    {
        internal static DeviceConfig GetConfig(this DeviceType deviceType)
            => ConfigResolver.GetDeviceConfig(deviceType);

        internal static CommunicationType GetCommunicationType(this DeviceType deviceType)
            => deviceType.GetConfig().CommunicationType;
    }
}
