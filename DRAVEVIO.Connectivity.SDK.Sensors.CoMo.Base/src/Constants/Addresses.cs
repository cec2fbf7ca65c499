/*
 * Pairs service and characteristic GUIDs into the Bluetooth endpoints the processors use, each one
 * a service with a characteristic to write and a characteristic to listen on. Both configuration
 * addresses receive replies on the Notification characteristic. Trend requests go to TrendData and
 * their replies arrive on RawData, while authentication writes and listens on one characteristic.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal static class Addresses
    {
        private static BluetoothFullAddress Create(Guid serviceId, Guid writeCharecteristicId, Guid listenCharecteristicId)
        {
            return new BluetoothFullAddress(serviceId, writeCharecteristicId, listenCharecteristicId);
        }

        public static readonly BluetoothFullAddress DeviceConfigAddress =
            Create(Services.Configuration, Characteristics.DeviceConfig, Characteristics.Notification);

        public static readonly BluetoothFullAddress OperationalConfigAddress =
            Create(Services.Configuration, Characteristics.OperationalConfig, Characteristics.Notification);

        public static readonly BluetoothFullAddress TrendAddress =
            Create(Services.Data, Characteristics.TrendData, Characteristics.RawData);

        public static readonly BluetoothFullAddress AuthenticateAddress =
            Create(Services.Security, Characteristics.Authentication, Characteristics.Authentication);

        /// <summary>
        /// Lists the two distinct listen endpoints of the configuration and trend addresses, which
        /// CoMoProcessor.CancelAsync stops listening on; the authentication characteristic is not
        /// included.
        /// </summary>
        public static readonly BluetoothAddress[] ListenAddresses =
            new BluetoothAddress[]
            {
                new BluetoothAddress(Services.Configuration, Characteristics.Notification),
                new BluetoothAddress(Services.Data, Characteristics.RawData)
            };
    }
}
