/*
 * Describes one device type: its communication type, whether pairing is required, an optional MTU
 * size, and how to recognize a discovered device and build a Device model from it.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    internal abstract class DeviceConfig : SingletonClass<DeviceConfig>
    {
        public virtual int? RequestedMtuSize
        {
            get
            {
                // By default no size is requested; subclasses override this to supply one.
                return null;
            }
        }

        public abstract DeviceType DeviceType { get; }

        public abstract CommunicationType CommunicationType { get; }

        public abstract bool IsPairingRequiredToCommunicate { get; }

        public abstract Boolean IsDeviceTypeMatching(Object discoveredDevice);

        public abstract Device ResolveDeviceModel(Object discoveredDevice);
    }
}
