/*
 * Exercises SDK building blocks directly, without the simulated sensors: bit fields in a byte,
 * byte-to-Guid and string helpers, config lookup, how a processor reports errors, the device
 * manager's range events, and a periodic task restarted while it runs. The private classes at the
 * end supply the collaborators: a listener that records what it is given, a processor whose every
 * run throws a chosen exception, a scanner whose scanning flag the test sets, and a device type
 * with no registered config.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    public class CoreTests
    {
        [Fact]
        public void BitFieldsAreWrittenAndReadInPlaceAndOversizedValuesRefused()
        {
            byte header = 0;
            // The byte is changed in place, so the extension takes it by reference: 1 in the three
            // bits from bit 5 gives 0x20, and 3 in the five bits from bit 0 adds 0x03, giving 0x23
            // without disturbing the first field.
            header.SetBitsValue(5, 3, 1);
            header.SetBitsValue(0, 5, 3);
            Assert.Equal(0x23, header);
            Assert.Equal(1, header.GetBitsValue(5, 3));
            // 0x23 has bit 1 set, so GetBit(1) is true.
            Assert.True(header.GetBit(1));

            // The value 8 needs four bits, one more than the three-bit field holds, so the write
            // is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => header.SetBitsValue(5, 3, 8));
            // Bits 6 to 8 run past the last bit of a byte, so the read is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => header.GetBitsValue(6, 3));
        }

        [Fact]
        public void AdvertisedUuidBytesAndNamesAreReadInWrittenOrder()
        {
            var bytes = new byte[] { 0x00, 0x00, 0x53, 0x01, 0x00, 0x00, 0x00, 0x41, 0x4C, 0x50, 0x57, 0x49, 0x53, 0x45, 0x00, 0x00 };
            // The bytes appear in the Guid in the order they are written, unlike Guid's byte-array
            // constructor, which reverses the first three groups.
            Assert.Equal(new Guid("00005301-0000-0041-4c50-574953450000"), bytes.ToGuid());
            // Fifteen bytes, one short of a Guid, give Guid.Empty instead of an exception.
            Assert.Equal(Guid.Empty, new byte[15].ToGuid());

            // A hyphen goes after the fifth character, and a name that already has one is left as
            // it is.
            Assert.Equal("S1234-ABCD", StringUtils.InsertHyphen("S1234ABCD"));
            Assert.Equal("S1234-ABCD", StringUtils.InsertHyphen("S1234-ABCD"));
            // Trailing zero bytes are dropped from the decoded text.
            Assert.Equal("9.0", StringUtils.ToSanitizedString(new byte[] { 0x39, 0x2E, 0x30, 0, 0 }));
        }

        [Fact]
        public void ConfigResolverFindsRegisteredConfigsAndRefusesUnknownDeviceTypes()
        {
            // The lookups below depend on the registration that Init performs once per test run.
            TestSdk.Init();
            Assert.IsType<BluetoothConfig>(ConfigResolver.GetCommunicationConfig(CommunicationType.BluetoothLE));
            // UnknownDeviceType has no registered config, so the lookup throws instead of
            // returning null.
            Assert.Throws<NotSupportedException>(() => ConfigResolver.GetDeviceConfig(new UnknownDeviceType()));
        }

        [Fact]
        public async Task ProcessorDispatchesSensorErrorsAndFailuresToItsListeners()
        {
            var listener = new Listener();
            // A SensorErrorException reaches the listener through OnError, and the call returns
            // null.
            var failing = new FailingProcessor(new SensorErrorException(new CommandErrorBase()));
            failing.RegisterListener(listener);
            Assert.Null(await failing.ExecuteCommandAsync(null));
            Assert.Single(listener.Errors);

            // Any other exception goes to OnFail, again with a null result; the shared listener
            // now holds one error and one failure.
            var crashing = new FailingProcessor(new InvalidOperationException("lost"));
            crashing.RegisterListener(listener);
            Assert.Null(await crashing.ExecuteCommandAsync(null));
            Assert.IsType<InvalidOperationException>(Assert.Single(listener.Failures));

            // With true as the second argument, the same failure is thrown to the caller instead.
            await Assert.ThrowsAsync<InvalidOperationException>(() => crashing.ExecuteCommandAsync(null, true));
        }

        [Fact]
        public async Task DeviceManagerReportsEnterUpdateAndExitWhileItsTypeIsScanned()
        {
            // IsScanning answers from this flag for every type, so the manager reports range
            // events only while it is true.
            var scanner = new Scanner { Scanning = true };
            var manager = new DeviceManager { ScannerManager = scanner };
            var listener = new RangeListener();
            manager.AddDeviceRangeListener(listener);
            var id = Guid.NewGuid();

            // The same id twice: the first call reports an entry, and the second reports an update
            // whose signal strength, -40, replaces -60.
            manager.PutDeviceData(Device.Create(new BleDevice(id, "S1", -60), new UnknownDeviceType()));
            manager.PutDeviceData(Device.Create(new BleDevice(id, "S1", -40), new UnknownDeviceType()));

            Assert.Equal(new[] { "enter S1", "update S1" }, listener.Events);
            var nearby = Assert.Single(manager.NearbyDevices);
            Assert.Equal(-40, nearby.SignalStrength);

            // After 37 seconds without new data the device is reported as gone and removed from
            // NearbyDevices, and the same Device object's signal strength is reset to 0.
            await Task.Delay(TimeSpan.FromSeconds(37));
            Assert.Equal(new[] { "enter S1", "update S1", "exit S1" }, listener.Events);
            Assert.Empty(manager.NearbyDevices);
            Assert.Equal(0, nearby.SignalStrength);

            // With scanning off, new data raises no event, so the count stays at three.
            scanner.Scanning = false;
            manager.PutDeviceData(Device.Create(new BleDevice(Guid.NewGuid(), "S2", -50), new UnknownDeviceType()));
            Assert.Equal(3, listener.Events.Count);
        }

        [Fact]
        public async Task APeriodicTaskRestartedWhileItRunsKeepsTicking()
        {
            // As the notification watchdog, started on the main thread where its loop resumes, is
            // restarted by each notification.
            var ticks = 0;
            var task = new PeriodicTask(TimeSpan.FromMilliseconds(200), () => ticks++);
            // The current context is kept so it can be put back in finally; later awaits in this
            // test then do not run on MainThread.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new MainThread());
            try
            {
                task.Start();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            // Restart comes right after Start, while the first loop is still running, and the task
            // must keep ticking afterwards.
            task.Restart();
            await Task.Delay(700);
            task.Stop();

            // At 200 ms per tick, 700 ms gives about three ticks; the range of 2 to 4 allows for
            // timer jitter.
            Assert.InRange(ticks, 2, 4);
        }

        /// <summary>
        /// A plain SynchronizationContext, whose Post queues callbacks to the thread pool, so
        /// continuations still run although the context is not the test's own.
        /// </summary>
        private class MainThread : SynchronizationContext
        {
        }

        private class UnknownDeviceType : DeviceType
        {
            public override string ID => "NotRegistered";
            public override bool HasScanData => false;
        }

        private class Listener : IDeviceCommandListener<CommandErrorBase>
        {
            public List<CommandErrorBase> Errors { get; } = new List<CommandErrorBase>();
            public List<Exception> Failures { get; } = new List<Exception>();
            public void OnError(CommandErrorBase error) => Errors.Add(error);
            public void OnFail(Exception exception) => Failures.Add(exception);
        }

        private class FailingProcessor : ProcessorBase<object, object, Listener, CommandErrorBase>
        {
            private readonly Exception _exception;

            public FailingProcessor(Exception exception) : base(null) => _exception = exception;

            /// <summary>
            /// Every run throws the given exception, so only ProcessorBase's handling decides what
            /// the caller and the listener receive.
            /// </summary>
            protected override Task<object> ExecuteAsync(object data) => throw _exception;
        }

        private class Scanner : IScannerManager
        {
            public bool Scanning { get; set; }
            public bool IsScanning(DeviceType deviceType) => Scanning;
            public Task StartDiscoveryAsync(params DeviceType[] deviceTypes) => Task.CompletedTask;
            public Task StopDiscoveryAsync(params DeviceType[] deviceTypes) => Task.CompletedTask;
            public void AddDiscoveryListener(IDiscoveryListener listener) { }
            public void RemoveDiscoveryListener(IDiscoveryListener listener) { }
        }

        private class RangeListener : IDeviceRangeListener
        {
            public List<string> Events { get; } = new List<string>();
            public void OnDeviceEntersRange(Device device) => Events.Add("enter " + device.Name);
            public void OnDeviceUpdate(Device device) => Events.Add("update " + device.Name);
            public void OnDeviceExitsRange(Device device) => Events.Add("exit " + device.Name);
        }
    }
}
