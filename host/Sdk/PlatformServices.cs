using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Host.Sdk
{
    /// <summary>
    /// The SDK's platform services on this machine: the Bluetooth LE stack is the Plugin.BLE
    /// stand-in, permissions are granted, and work for the main thread runs where it is called.
    /// </summary>
    internal class PlatformServices : IPlatformServices
    {
        private const int MaxSupportedMtuSize = 512;

        private static readonly Lazy<IBleManager> BleManager = new Lazy<IBleManager>(() => new Connectivity.SDK.Mobile.Bluetooth.BleManager());

        public PlatformType Platform => PlatformType.Android;

        /// <summary>
        /// The SDK finds its sensor types by scanning assemblies, so the sensor assemblies beside
        /// the program are loaded first.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "DRAVEVIO.Connectivity.SDK*.dll"))
            {
                Assembly.Load(AssemblyName.GetAssemblyName(file));
            }

            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public PermissionsState CheckBluetoothPermissions() => PermissionsState.OK;

        public IBleManager ResolveBluetoothLE() => BleManager.Value;

        public bool IsBluetoothOn() => BleManager.Value.IsOn;

        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func) => func();

        public int? ResolveMtuSize(DeviceType deviceType)
        {
            var requestedMtuSize = deviceType.GetConfig().RequestedMtuSize;
            return requestedMtuSize.HasValue ? Math.Min(requestedMtuSize.Value, MaxSupportedMtuSize) : (int?)null;
        }

        /// <summary>
        /// The 24 bytes after the manufacturer id: 8 plain bytes, then one AES-128 (ECB) block whose
        /// first half completes the first block. Data whose bytes 8 to 15 are all zero is not
        /// encrypted and comes back as it is.
        /// </summary>
        public byte[] DecryptEdwinAdvertisementData(byte[] data, byte[] key)
        {
            if (data.Skip(8).Take(8).All(b => b == 0))
            {
                return data;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var secondBlock = aes.DecryptEcb(data.AsSpan(8, 16), PaddingMode.None);
                var firstBlock = aes.DecryptEcb(data.Take(8).Concat(secondBlock.Take(8)).ToArray(), PaddingMode.None);
                return firstBlock.Concat(secondBlock.Skip(8)).ToArray();
            }
        }

        public bool IsReadNotPermittedException(Exception exception) => false;
    }
}
