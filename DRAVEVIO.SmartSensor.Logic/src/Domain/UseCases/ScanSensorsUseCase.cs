/*
 * Discovers nearby sensors of the supported device types through the connectivity SDK scanner and
 * forwards each enter, exit and update event to one callback, filtered by the requested and
 * excluded sensor IDs. ExecuteAsync can first replay the device manager's cached nearby devices as
 * enter events. It then registers this instance as discovery listener and starts discovery inside
 * a Bluetooth helper that may decline to run the operation. Stop clears the callback and ends
 * discovery, and a scanner error stops the scan and is passed on.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ScanSensorsUseCase : IUseCase<ScanSensorsUseCase.Parameters, ScanSensorsUseCase.ICallback>, IDiscoveryListener, IDeviceRangeListener
    {
        public class Parameters
        {
            public IEnumerable<string> RequestedSensorIds { get; set; }
            public IEnumerable<string> FilterOutSensorIds { get; set; }
            public bool ShowMessages { get; set; }
            /// <summary>
            /// Defaults to true, and a null Parameters object also uses the cache.
            /// </summary>
            public bool UseNearbyCache { get; set; } = true;
        }

        public interface ICallback
        {
            void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType);
            void OnScanError(ScanError error);
        }

        private readonly IScannerManager _scanner;
        private readonly IDeviceManager _deviceManager;

        private ICallback _callback;
        private Parameters _parameters;
        /// <summary>
        /// Set inside the Bluetooth operation, so it stays false when the helper does not run it;
        /// only Stop clears it.
        /// </summary>
        private bool _isScanning;

        public ScanSensorsUseCase()
        {
            _scanner = ConnectivityCoreSdk.ScannerManager;
            _deviceManager = ConnectivityCoreSdk.DeviceManager;
        }

        public async Task ExecuteAsync(Parameters parameters = null, ICallback callback = null)
        {
            // A second call while a scan is running is ignored; it does not replace the callback
            // or the parameters. A sensor job stops discovery in the SDK to free the radio
            // (SdkJobBase) without telling this use case, so the SDK is asked too.
            if (_isScanning && DeviceConstants.SupportedDeviceTypes.Any(_scanner.IsScanning)) return;

            // Stored before the helper runs, because replayed cache entries and discovery events
            // already read them.
            _callback = callback;
            _parameters = parameters;
            
            var isScanned = await BluetoothUtils.InvokeBleOperationAsync(async () => 
            {
                _isScanning = true;

                if (_parameters?.UseNearbyCache ?? true)
                {
                    // Cached devices go through OnDeviceEntersRange, so they are filtered exactly
                    // like discovered ones.
                    _deviceManager.NearbyDevices.Foreach(p => OnDeviceEntersRange(p));
                }

                // One second passes between the cache replay and the start of discovery.
                await Task.Delay(1000);

                // Registered once, also when a scan stopped by a sensor job starts again.
                _scanner.RemoveDiscoveryListener(this);
                _scanner.AddDiscoveryListener(this);
                await _scanner.StartDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);

            }, SensorRange.Far, _parameters?.ShowMessages ?? false);

            // A false return from the helper becomes a ConnectionIsNotEnabled scan error.
            // ShowMessages, which is false when no parameters were given, is what the helper
            // received.
            if(!isScanned)
            {
                _callback?.OnScanError(new ScanError(ScanErrorType.ConnectionIsNotEnabled));
            }
        }

        public void Stop()
        {
            // Cleared first, so any event arriving afterwards is dropped even though
            // StopDiscoveryAsync is not awaited.
            _callback = null;
            // When no scan was started, only the callback is cleared.
            if (_isScanning)
            {
                _isScanning = false;
                _scanner.RemoveDiscoveryListener(this);
                _scanner.StopDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);
            }
        }

        //IDiscoveryListener interfaces

        public void OnDeviceEntersRange(Device device)
        {
            if (FilterDevice(device))
            {
                _callback?.OnScanSensorStatusChanged(device, SensorStautusChangeType.Enters);
            }
        }

        public void OnDeviceExitsRange(Device device)
        {
            if (FilterDevice(device))
            {
                // Exits pass the same filter as enters, so a device that was never reported is not
                // reported as leaving.
                _callback?.OnScanSensorStatusChanged(device, SensorStautusChangeType.Exits);
            }
        }

        public void OnDeviceUpdate(Device device)
        {
            if (FilterDevice(device))
            {
                _callback?.OnScanSensorStatusChanged(device, SensorStautusChangeType.Update);
            }
        }

        public void OnError(ScanError error)
        {
            // Stop clears the callback, so it is read before stopping and the error still reaches
            // the caller.
            var callback = _callback;
            Stop();
            callback?.OnScanError(error);
        }

        //others

        private bool FilterDevice(Device device)
        {
            //IsRequestedByParameters
            var isRequestedByParameters = _parameters?.RequestedSensorIds?.Any() ?? false
                                          ? _parameters.RequestedSensorIds.Any(p =>
                                              StringUtils.AreEqualIgnoreDashAndCaps(device.Name, p))
                                          : true;
            //IsFilteredOutByParameters
            var isFilteredOutByParameters = _parameters?.FilterOutSensorIds?.Any() ?? false
                ? _parameters.FilterOutSensorIds.Any(p => StringUtils.AreEqualIgnoreDashAndCaps(device.Name, p))
                : false;

            // Empty or missing RequestedSensorIds accepts every name, and exclusion wins: with
            // RequestedSensorIds ["A"] and FilterOutSensorIds ["A"], sensor A is rejected. Names
            // are compared with StringUtils.AreEqualIgnoreDashAndCaps.
            return isRequestedByParameters && !isFilteredOutByParameters;
        }
    }
}
