using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// Initialises the SDK core with platform services that only list the loaded assemblies.
    /// </summary>
    internal class TestSdk : SdkSetup, IPlatformServices
    {
        private static readonly object Gate = new object();
        private static bool _initialized;

        public static void Init()
        {
            lock (Gate)
            {
                if (!_initialized)
                {
                    ConnectivityCoreSdk.Init(new TestSdk());
                    _initialized = true;
                }
            }
        }

        internal override IPlatformServices ResolvePlatformServices() => this;

        public PlatformType Platform => PlatformType.Android;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public PermissionsState CheckBluetoothPermissions() => throw new NotSupportedException();
        public IBleManager ResolveBluetoothLE() => throw new NotSupportedException();
        public bool IsBluetoothOn() => false;
        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func) => func();
        public int? ResolveMtuSize(DeviceType deviceType) => null;
        public byte[] DecryptEdwinAdvertisementData(byte[] data, byte[] key) => throw new NotSupportedException();
        public bool IsReadNotPermittedException(Exception exception) => false;
    }

    /// <summary>
    /// An advertised device as a scanner reports it.
    /// </summary>
    internal class BleDevice : IBleDevice
    {
        public BleDevice(Guid id, string name, int rssi)
        {
            Id = id;
            Name = name;
            Rssi = rssi;
        }

        public Guid Id { get; }
        public string Name { get; }
        public int Rssi { get; }
        public object NativeDevice => null;
        public BleDeviceState State => BleDeviceState.Disconnected;
        public IList<BleAdvertisementRecord> AdvertisementRecords { get; } = new List<BleAdvertisementRecord>();
        public Task<IBleService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<IList<IBleService>> GetServicesAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<int> RequestMtuAsync(int requestValue) => throw new NotSupportedException();
    }
}
