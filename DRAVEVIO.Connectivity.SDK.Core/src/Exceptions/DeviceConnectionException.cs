/*
 * Exception for a failed device connection. One constructor wraps an inner exception and leaves
 * DeviceId as Guid.Empty and DeviceName as null. The other records the device's id and name.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    public class DeviceConnectionException : Exception
    {
		public DeviceConnectionException(string message, Exception innerException) : base(message, innerException)
		{
		}
        public DeviceConnectionException(Guid deviceId, string deviceName, string message) : base(message)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
        }

		public Guid DeviceId { get; }
        public String DeviceName { get; }
    }
}
