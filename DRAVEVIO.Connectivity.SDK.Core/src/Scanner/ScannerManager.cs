/*
 * Public discovery entry point. It splits requested device types by communication type and hands
 * each group to the shared ScanTask for that type, registering itself as the scanner listener.
 * Advertised devices are passed on to the internal device manager. Scanner errors go to the
 * discovery listeners and stop all scanning on the failing communication type. Its own set of
 * device types records what callers asked for and answers IsScanning.
 */
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    internal class ScannerManager : IScannerManager, IScannerListener
    {
        private readonly IInternalDeviceManager _deviceManager;
        private readonly IList<IDiscoveryListener> _listeners;
        private readonly HashSet<DeviceType> _scanningDeviceTypes;

        public ScannerManager(IInternalDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
            _listeners = new List<IDiscoveryListener>();
            _scanningDeviceTypes = new HashSet<DeviceType>();
        }

        public async Task StartDiscoveryAsync(params DeviceType[] deviceTypes)
        {
            if (deviceTypes == null || deviceTypes.Any() == false)
            {
                return;
            }

            _scanningDeviceTypes.UnionWith(deviceTypes);

            // For example, two types on one communication type and one on another yield two
            // ScanTasks, and the first is started with both types together.
            var communicationGroups = deviceTypes.GroupBy(d => d.GetCommunicationType());
            foreach (var communicationGroup in communicationGroups)
            {
                var scanTask = ScanTask.Resolve(communicationGroup.Key, this);
                var deviceTypesToScan = communicationGroup.ToArray();
                await scanTask.StartScanForAsync(deviceTypesToScan);
            }
        }

        public async Task StopDiscoveryAsync(params DeviceType[] deviceTypes)
        {
            if (deviceTypes == null || deviceTypes.Any() == false)
            {
                // Passing no types means stop every type this manager currently tracks.
                deviceTypes = _scanningDeviceTypes.ToArray();
            }

            _scanningDeviceTypes.ExceptWith(deviceTypes);

            foreach (var deviceType in deviceTypes)
            {
                var scanTask = ScanTask.Resolve(deviceType.GetCommunicationType(), this);
                await scanTask.StopScanForAsync(deviceType);
            }
        }

        public void AddDiscoveryListener(IDiscoveryListener listener)
        {
            _listeners.Add(listener);
            // Listeners also receive range events from the device manager, so removing one must
            // detach it from both places.
            _deviceManager.AddDeviceRangeListener(listener);
        }

        public void RemoveDiscoveryListener(IDiscoveryListener listener)
        {
            _listeners.Remove(listener);
            _deviceManager.RemoveDeviceRangeListener(listener);
        }

        public bool IsScanning(DeviceType deviceType)
        {
            // The result reflects requested types, not scanner state: it is true from
            // StartDiscoveryAsync until the type is stopped or an error hits its communication
            // type.
            return _scanningDeviceTypes.Contains(deviceType);
        }

        public void OnDeviceAdvertised(Device device)
        {
            _deviceManager.PutDeviceData(device);
        }

        public async void OnScannerError(ScanError error)
        {
            // This method is async void, so any exception is caught here, because no caller could
            // observe it.
            try
            {
                _listeners.DispatchEvents(p => p.OnError(error));
                var scanTask = ScanTask.Resolve(error.CommunicationType);
                // After an error, every device type on that communication type stops, so they are
                // also dropped from ScannerManager's own set.
                _scanningDeviceTypes.RemoveWhere(d => Equals(d.GetCommunicationType(), error.CommunicationType));
                await scanTask.StopScanForAllAsync();
            }
            catch { }
        }
    }
}
