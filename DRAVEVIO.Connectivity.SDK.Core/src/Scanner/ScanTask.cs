/*
 * Keeps one scan controller per communication type and drives its scanner from the union of device
 * types currently requested. Starting for new types restarts the scanner with the full set. A
 * five-second periodic task restarts the scan if the scanner has stopped on its own while types
 * remain. Stopping removes types, and only when none are left does it stop both the periodic task
 * and the scanner. Instances come only from Resolve, which creates them lazily and caches them in
 * a static map.
 */
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    internal class ScanTask
    {
        /// <summary>
        /// The map is shared by all callers and keyed by communication type, so every caller of the
        /// same type controls the same scanner.
        /// </summary>
        private static readonly Dictionary<CommunicationType, ScanTask> s_scannerMap = new Dictionary<CommunicationType, ScanTask>();
        private readonly IScanner _scanner;
        private readonly PeriodicTask _periodicTask;
        private readonly HashSet<DeviceType> _scanningDeviceTypes;

        private ScanTask(IScanner scanner)
        {
            _scanner = scanner;
            _scanningDeviceTypes = new HashSet<DeviceType>();
            _periodicTask = new PeriodicTask(TimeSpan.FromSeconds(5),
                async () =>
                {
                    // With forceRestart false, nothing happens while the scanner is still
                    // scanning, so a running scan is not interrupted on each tick.
                    await InvokeScanningAsync(forceRestart: false);
                });
        }

        public async Task StartScanForAsync(params DeviceType[] devicetypes)
        {
            if (devicetypes != null && devicetypes.Any())
            {
                lock (_scanningDeviceTypes)
                {
                    _scanningDeviceTypes.UnionWith(devicetypes);
                }
                // A forced restart makes the scanner pick up the enlarged set; for example, after
                // requesting A and then B, it is restarted with both.
                await InvokeScanningAsync(forceRestart: true);
            }
        }

        public async Task StopScanForAsync(params DeviceType[] devicetypes)
        {
            if (devicetypes != null && devicetypes.Any())
            {
                lock (_scanningDeviceTypes)
                {
                    _scanningDeviceTypes.ExceptWith(devicetypes);
                }
                // While other types remain, the current scan keeps running with the filter it was
                // started with; it is not restarted here.
                if (_scanningDeviceTypes.Count == 0)
                {
                    _periodicTask.Stop();
                    if (_scanner.IsScanning)
                    {
                        await _scanner.StopScanAsync();
                    }
                }
            }
        }

        public async Task StopScanForAllAsync()
        {
            lock (_scanningDeviceTypes)
            {
                _scanningDeviceTypes.Clear();
            }
            _periodicTask.Stop();
            if (_scanner.IsScanning)
            {
                await _scanner.StopScanAsync();
            }
        }

        private async Task InvokeScanningAsync(bool forceRestart)
        {
            if (_scanner.IsScanning && forceRestart == false)
            {
                return;
            }

            if (_periodicTask.IsRunning)
            {
                _periodicTask.Stop();
            }

            if (_scanner.IsScanning)
            {
                await _scanner.StopScanAsync();
            }

            // With an empty set the scanner stays stopped and the periodic task is not started
            // again.
            if (_scanningDeviceTypes.Count > 0)
            {
                DeviceType[] scanningDeviceTypes = null;
                lock (_scanningDeviceTypes)
                {
                    scanningDeviceTypes = _scanningDeviceTypes.ToArray();
                }
                await _scanner.StartScanAsync(scanningDeviceTypes);
                _periodicTask.Start();
            }
        }

        public static ScanTask Resolve(CommunicationType communicationType, IScannerListener listener = null)
        {
            if (s_scannerMap.ContainsKey(communicationType) == false)
            {
                var scanner = communicationType.GetConfig().ResolveScanner();
                s_scannerMap[communicationType] = new ScanTask(scanner);
            }
            if (listener != null)
            {
                // A non-null listener replaces the scanner's listener; calls without one keep the
                // existing listener.
                s_scannerMap[communicationType]._scanner.SetScannerListener(listener);
            }
            return s_scannerMap[communicationType];
        }
    }
}
