/*
 * Abstract per-communication-type config that supplies the scanner, the connector and a
 * per-connection transporter, all resolved through it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
	internal abstract class CommunicationConfig : SingletonClass<CommunicationConfig>
	{
        public abstract CommunicationType Type { get; }

		public abstract IScanner ResolveScanner();
		public abstract IConnector ResolveConnector();
		/// <summary>
		/// DeviceConnectionBase calls this on every command, passing itself.
		/// </summary>
		public abstract ITransporter ResolveTransporter(IDeviceConnection connection);
	}
}
