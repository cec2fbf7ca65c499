/*
 * Writes a MAC address to the sensor's device config in one request, sending the given bytes as
 * the payload under the MacAddress item. ExecuteAsync awaits the write and returns true; no reply
 * is read and no listener event is dispatched.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteMacAddressProcessor : CoMoProcessor<byte[], bool, ICoMoProcessorListener>
    {
        private const int MacAddressLength = 6;

        public WriteMacAddressProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<bool> ExecuteAsync(byte[] macAddress)
        {
            // The caller's bytes become the payload directly, under the DeviceConfig header byte.
            byte[] request = CoMoRequestFactory.BuildWriteRequest(macAddress, (byte)HeaderReservedByte.DeviceConfig, (byte)DeviceConfigItem.MacAddress);

            await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, request);

            return true;
        }
    }
}
