/*
 * Finds a GATT characteristic by matching the start of its id's string form, then listens, stops
 * listening, reads or writes through the transporter. Each helper first calls
 * FindCharacteristicAddressAsync. If no address matches, or the match lacks a service or
 * characteristic id, it calls CharacteristicNotFound on the dispatcher instead of touching the
 * device. A failed read or write calls PermissionDenied instead. Start and stop do not check a
 * result. The dispatcher may be null, and then failures are silent.
 */
using System.Threading.Tasks;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Edwin.Base;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions
{
	internal static class TransporterExtensions
	{
		public static async Task StartListeningAsync(this BluetoothTransporter transporter,
			string characteristicPrefix, OnDataReceivedHandler onDataReceived, IDataReceivedDispatcher dispatcher)
		{
			var address = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);

			if (address != null && address.ServiceId != null && address.CharacteristicId != null)
			{
				await transporter.StartListenCharacteristicAsync(address, onDataReceived);
			}
			else
			{
				dispatcher?.CharacteristicNotFound();
			}
		}

		public static async Task StopListeningAsync(this BluetoothTransporter transporter, string characteristicPrefix, IDataReceivedDispatcher dispatcher)
		{
			var address = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);

			if (address != null && address.ServiceId != null && address.CharacteristicId != null)
			{
				await transporter.StopListenCharacteristicAsync(address);
			}
			else
			{
				dispatcher?.CharacteristicNotFound();
			}
		}

		public static async Task ReadFromCharacteristicAsync(this BluetoothTransporter transporter,
			string characteristicPrefix, OnDataReceivedHandler onDataReceived, IDataReceivedDispatcher dispatcher)
		{
			var address = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);

			if (address != null && address.ServiceId != null && address.CharacteristicId != null)
			{
				// The wrapper skips a null handler and returns true after awaiting it. The success
				// flag is whatever the transporter's read returns, and false is reported as
				// PermissionDenied.
				var success = await transporter.ReadFromCharacteristicAsync(address, async (byte[] receivedData) =>
				{
					if (onDataReceived != null)
					{
						await onDataReceived(receivedData);
					}
					return true;
				});

				if (!success)
				{
					dispatcher?.PermissionDenied();
				}
			}
			else
			{
				dispatcher?.CharacteristicNotFound();
			}
		}

		public static async Task<bool> WriteToCharacteristicAsync(this BluetoothTransporter transporter,
			string characteristicPrefix, byte[] data, OnResultReceivedHandler successCallback, IDataReceivedDispatcher dispatcher)
		{
			var address = await transporter.FindCharacteristicAddressAsync(characteristicPrefix);

			if (address != null && address.ServiceId != null && address.CharacteristicId != null)
			{
				var success = await transporter.WriteToCharacteristicAsync(address, data);
				if (success)
				{
					if (successCallback != null)
					{
						await successCallback();
					}
				}
				else
				{
					dispatcher?.PermissionDenied();
				}
				// A denied write and a missing characteristic both return false, so only the
				// dispatcher tells them apart.
				return success;
			}
			else
			{
				dispatcher?.CharacteristicNotFound();
			}
			return false;
		}

		public static async Task<BluetoothAddress> FindCharacteristicAddressAsync(this BluetoothTransporter transporter,
			string characteristicPrefix)
		{
			// The first match in enumeration order wins. StartsWith without a comparison argument
			// uses the current culture, and a null prefix throws ArgumentNullException.
			return (await transporter.GetBluetoothAddressesAsync()).FirstOrDefault(p =>
				p.CharacteristicId.ToString().StartsWith(characteristicPrefix));
		}
	}
}
