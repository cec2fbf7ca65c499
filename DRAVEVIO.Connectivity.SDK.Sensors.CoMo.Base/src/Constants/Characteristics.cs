/*
 * GATT characteristic GUIDs, each a 16-bit identifier placed in the Bluetooth base UUID; Addresses
 * pairs them with services, and Notification and RawData serve as listen channels.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal static class Characteristics
    {
        public static readonly Guid RawData = Guid.Parse("00002222-0000-1000-8000-00805f9b34fb");
        public static readonly Guid TrendData = Guid.Parse("00003333-0000-1000-8000-00805f9b34fb");
        public static readonly Guid Notification = Guid.Parse("0000ffff-0000-1000-8000-00805f9b34fb");
        public static readonly Guid DeviceConfig = Guid.Parse("0000bbbb-0000-1000-8000-00805f9b34fb");
        public static readonly Guid OperationalConfig = Guid.Parse("0000cccc-0000-1000-8000-00805f9b34fb");
        public static readonly Guid Authentication = Guid.Parse("00003344-0000-1000-8000-00805f9b34fb");
    }
}
