/*
 * Reads a device's UUID from the first advertisement record that lists complete 128-bit UUIDs. A
 * null device, no such record, null data, or data that is not exactly 16 bytes all give
 * Guid.Empty.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class DeviceExtensions
    {
        internal static Guid GetDeviceUUID(this IBleDevice device)
        {
            var advertisementRecords = device?.AdvertisementRecords?.FirstOrDefault(a => a.Type == Bluetooth.Contracts.Args.BleAdvertisementRecordType.UuidsComplete128Bit)?.Data?.ToGuid();

            if (advertisementRecords.HasValue)
            {
                return advertisementRecords.Value;
            }
            return Guid.Empty;
        }
    }
}
