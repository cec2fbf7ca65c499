/*
 * Writes a serial number to the sensor's device config. ExecuteAsync encodes the string to a
 * fixed-length byte array, sends it in one request under the SerialNumber item and returns true
 * once the write completes. It reads no reply and notifies no listeners.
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
	internal class WriteSerialNumberProcessor : CoMoProcessor<string, bool, ICoMoProcessorListener>
	{
		private const int SerialNumberLength = 15;

		public WriteSerialNumberProcessor(BluetoothTransporter transporter)
			: base(transporter) { }

		protected override async Task<bool> ExecuteAsync(string serialNumber)
		{
			// CoMoEncoder.StringToBytes is given SerialNumberLength, 15, as its length argument
			// before the bytes become the request payload.
			byte[] request = CoMoRequestFactory.BuildWriteRequest(CoMoEncoder.StringToBytes(serialNumber, SerialNumberLength), (byte)HeaderReservedByte.DeviceConfig, (byte)DeviceConfigItem.SerialNumber);

			await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, request);

			return true;
		}
	}
}
