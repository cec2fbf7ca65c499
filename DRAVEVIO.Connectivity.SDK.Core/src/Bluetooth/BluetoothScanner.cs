/*
 * Scans for Bluetooth LE devices of the requested types and reports matching advertisements and
 * scan errors to one listener. StartScanAsync resolves the BLE manager on first use, checks
 * availability and power, stops any earlier scan, and then runs the adapter scan with a filter
 * built from the device configs of the requested types. Matches come back through the adapter's
 * DeviceAdvertised event, where OnDeviceAdvertised turns them into device models. _cancellation
 * marks which scan is current, and _scanningDeviceTypes is cleared on stop so that later
 * advertisements are dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using Autofac;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
	/// <summary>
	/// Bluetooth (BLE) Scanner implementation.
	/// </summary>
	internal class BluetoothScanner : IScanner
	{
	    private readonly IPlatformServices _platformServices;
	    private CancellationTokenSource _cancellation;
	    private IBleManager _bluetoothLE;
	    private IScannerListener _listener;

		private DeviceType[] _scanningDeviceTypes;

        public BluetoothScanner()
        {
            _platformServices = ConnectivityCoreSdk.PlatformServices;
        }

        #region IScanner members

		/// <summary>
		/// Starts the scan async.
		/// </summary>
		public async Task StartScanAsync(DeviceType[] deviceTypes)
		{
		    // If permissions are missing, InitBluetooth leaves _bluetoothLE null, so the next
		    // start retries it and CheckBluetooth returns false without a second error.
		    if (_bluetoothLE == null)
		    {
		        InitBluetooth();
		    }

		    // Availability and power are checked on every start, since either can change between
		    // scans. A failure is reported to the listener and the method returns without
		    // throwing.
		    if (!CheckBluetooth())
		    {
		        return;
		    }

			// The previous scan is stopped before the device types and the token source are
			// replaced, so its token is cancelled.
			await StopScanAsync();

			_scanningDeviceTypes = deviceTypes;
			// Select is lazy, so config lookup runs again each time the filter enumerates it, once
			// per device checked.
			var deviceConfigs = deviceTypes?.Select(d => ConfigResolver.GetDeviceConfig(d));

			IsScanning = true;
			// The local copy lets the check after the scan tell whether this call's token source
			// is still the current one.
			var cancellation = _cancellation = new CancellationTokenSource();
			await _bluetoothLE.Adapter.StartScanningForDevicesAsync(
			    (IBleDevice device, out DeviceType deviceType) =>
			    {
			        // The first matching config wins, so the order of deviceTypes decides priority
			        // when several configs match.
			        var deviceConfig = deviceConfigs.FirstOrDefault(p => p.IsDeviceTypeMatching(device));
			        deviceType = deviceConfig?.DeviceType;
			        return deviceConfig != null;
			    },
				_cancellation.Token);
			// Resets the scanning state once the adapter's scan has ended, unless a newer scan has started.
			if (_cancellation == cancellation)
			{
			    await StopScanAsync();
			}
		}

		/// <summary>
		/// Stop scanning async.
		/// </summary>
		public async Task StopScanAsync()
        {
	        // This guard keeps the cancel and the adapter stop to once per scan. The device types
	        // are cleared in every case.
	        if (IsScanning)
	        {
	            IsScanning = false;
	            _cancellation.Cancel();
	            await _bluetoothLE.Adapter.StopScanningForDevicesAsync();
            }
            _scanningDeviceTypes = null;
        }

	    public void SetScannerListener(IScannerListener listener)
	    {
	        _listener = listener;
	    }

	    public bool IsScanning { get; private set; }

	    #endregion

	    #region Private members

	    private void InitBluetooth()
	    {
	        var permissionState = _platformServices.CheckBluetoothPermissions();
	        if (!permissionState.IsOK)
	        {
	            NotifyError(ScanErrorType.MissingPermission, permissionState);
	            return;
	        }
            
            // The event handler is attached only here, so it is added once, because InitBluetooth
            // runs only while _bluetoothLE is null.
            _bluetoothLE = ConnectivityCoreSdk.Container.Resolve<IBleManager>();
            _bluetoothLE.Adapter.ScanMode = Contracts.Args.BleScanMode.LowLatency;
	        _bluetoothLE.Adapter.DeviceAdvertised += OnDeviceAdvertised;
	    }

	    private bool CheckBluetooth()
	    {
	        if (_bluetoothLE == null)
	        {
	            return false;
	        }

	        if (!_bluetoothLE.IsAvailable)
	        {
	            NotifyError(ScanErrorType.ConnectionIsNotAvailable, "BLE is not available in the device");
	            return false;
	        }

	        if (!_platformServices.IsBluetoothOn())
	        {
	            NotifyError(ScanErrorType.ConnectionIsNotEnabled, "BLE is not turned on");
	            return false;
	        }

	        return true;
	    }

	    private void OnDeviceAdvertised(object sender, Contracts.Args.BleDeviceEventArgs e)
	    {
	        // Advertisements that arrive after StopScanAsync has cleared the types are ignored.
	        if (_scanningDeviceTypes != null)
	        {
	            var deviceConfigs = _scanningDeviceTypes.Select(d => ConfigResolver.GetDeviceConfig(d));

	            var deviceConfig = deviceConfigs.FirstOrDefault(p => p.IsDeviceTypeMatching(e.Device));
	            var device = deviceConfig.ResolveDeviceModel(e.Device);
	            
	            _listener?.OnDeviceAdvertised(device);
	        }
	    }

	    private void NotifyError(ScanErrorType errorType, object detail=null)
	    {
	        var scanError = new ScanError(errorType)
	        {
	            Detail = detail,
	            CommunicationType = CommunicationType.BluetoothLE
	        };
	        _listener?.OnScannerError(scanError);
	    }

        #endregion
    }
}
