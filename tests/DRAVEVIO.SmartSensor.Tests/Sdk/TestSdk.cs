/*
 * Starts the SDK once per test run with a fixed set of simulated sensors, then finds a sensor by
 * scanning for its type until one with the given name is reported, and connects to it. Discovery
 * listens to the shared scanner only during one search and stops the scan afterwards. BleDevice is
 * a minimal advertised device for tests that feed the device manager directly, and the collection
 * definition keeps the sensor test classes from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.SmartSensor.Host.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// The SDK set up as the host sets it up, over the simulated sensors of the BLE stand-in.
    /// </summary>
    internal static class TestSdk
    {
        /// <summary>
        /// Lazy runs this setup exactly once, however many tests call Init; the variable is set
        /// before ConnectivitySdk.Init so it is in place when the SDK starts.
        /// </summary>
        private static readonly Lazy<bool> Initialized = new Lazy<bool>(() =>
        {
            // One sensor of each family, as the stand-in has by default, and the seed's free
            // SmartSensor.
            Environment.SetEnvironmentVariable("BLE_SIMULATED_SENSORS",
                "SmartSensor:S1234ABCD,SmartSensor:S5678EFGH,PumpSensor:P1234ABCD,Ambient:0A1B2C3D4E,CoMoMotor:CM1234ABCD,CoMoPump:CP1234ABCD,EcmDrive:DRAVEVIO12345678901,Edwin:10004711");
            ConnectivitySdk.Init();
            return true;
        });

        /// <summary>
        /// Reading Value triggers the one-time setup; the result itself is not used.
        /// </summary>
        public static void Init() => _ = Initialized.Value;

        /// <summary>
        /// Scans until the named sensor is seen and connects to it.
        /// </summary>
        public static async Task<IDeviceConnection> ConnectAsync(DeviceType type, string name)
        {
            var device = await DiscoverAsync(type, name);
            return await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
        }

        public static async Task<Device> DiscoverAsync(DeviceType type, string name)
        {
            Init();
            var listener = new Discovery(name);
            var scanner = ConnectivityCoreSdk.ScannerManager;
            scanner.AddDiscoveryListener(listener);
            // The scan is started without being awaited, so the wait below can begin at once;
            // finally stops it whether or not the device was found.
            _ = scanner.StartDiscoveryAsync(type);
            try
            {
                // WaitAsync throws a TimeoutException after 30 seconds, and a scan error ends the
                // wait with that error instead.
                return await listener.Found.Task.WaitAsync(TimeSpan.FromSeconds(30));
            }
            finally
            {
                // The listener is removed before the scan stops, so later reports cannot reach a
                // finished search.
                scanner.RemoveDiscoveryListener(listener);
                await scanner.StopDiscoveryAsync(type);
            }
        }

        private class Discovery : IDiscoveryListener
        {
            private readonly string _name;

            public Discovery(string name) => _name = name;

            public TaskCompletionSource<Device> Found { get; } = new TaskCompletionSource<Device>();

            /// <summary>
            /// A sensor counts as found both when it first enters range and when it is seen again.
            /// </summary>
            public void OnDeviceEntersRange(Device device) => OnDeviceUpdate(device);

            public void OnDeviceUpdate(Device device)
            {
                if (device.Name == _name)
                {
                    // TrySetResult ignores later matches once the first match has completed the
                    // search.
                    Found.TrySetResult(device);
                }
            }

            public void OnDeviceExitsRange(Device device) { }

            /// <summary>
            /// A scan error fails the search only if no device was found before it.
            /// </summary>
            public void OnError(ScanError error) => Found.TrySetException(new InvalidOperationException(error.ToString()));
        }
    }

    /// <summary>
    /// An advertised device as a scanner reports it.
    /// </summary>
    internal class BleDevice : IBleDevice
    {
        /// <summary>
        /// Only Id, Name and Rssi carry values, and the service and MTU calls throw, so this device
        /// can be given to the device manager but cannot be connected.
        /// </summary>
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

    /// <summary>
    /// Tests in this collection run one at a time, not alongside other collections, because they
    /// share the simulated sensors and the scanner.
    /// </summary>
    [CollectionDefinition("Simulated sensors", DisableParallelization = true)]
    public class SimulatedSensorsCollection
    {
    }
}
