/*
 * Tracks every device reported by scanning and which of them are currently nearby. PutDeviceData
 * records each report, stamps the last-seen time, raises enter or update events, and then starts a
 * five-second periodic check. CheckOutOfRangeDevices drops nearby devices that have gone unseen
 * for over 30 seconds. Listener events are raised only while ScannerManager is scanning that
 * device type, so ScannerManager must be set before the first report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Devices
{
	internal class DeviceManager : IInternalDeviceManager
	{
		private const int DeviceOutOfRangeTimeoutMilis = 30000;

		private readonly IList<IDeviceRangeListener> _listeners;
		private readonly IList<Model.Device> _nearbyDevices;
		private readonly PeriodicTask _periodicTask;
		private readonly Dictionary<Model.Device, DateTime> _deviceTimesMap;
		private readonly Dictionary<Guid, Model.Device> _knownDevices; 

		public DeviceManager()
		{
			_listeners = new List<IDeviceRangeListener>();
			_nearbyDevices = new List<Model.Device>();
			_knownDevices = new Dictionary<Guid, Model.Device>();
			_deviceTimesMap = new Dictionary<Model.Device, DateTime>();
			_periodicTask = new PeriodicTask(TimeSpan.FromSeconds(5), CheckOutOfRangeDevices);
		}

		public Model.Device GetDevice(string name) 
		{
			// Returns the first known device with that name, or null when none matches; names are
			// not the dictionary key.
			return _knownDevices.FirstOrDefault(p => p.Value.Name == name).Value;
		}

		public IEnumerable<Model.Device> NearbyDevices
		{
			get { return _nearbyDevices; }
		}

		public IEnumerable<Model.Device> KnownDevices
		{
			get { return _knownDevices.Values; }
		}

		public void PutDeviceData(Model.Device device)
		{
			// Known devices are keyed by Id and overwritten with the latest instance, while the
			// nearby list keeps the first instance it saw, matched by Equals.
			_knownDevices[device.Id] = device;
			if (!_nearbyDevices.Contains(device))
			{
                _deviceTimesMap[device] = DateTime.Now;
				_nearbyDevices.Add(device);
				OnDeviceEntersRange(device);
			}
			else
			{
				var knownDevice = _nearbyDevices.First(d => d.Equals(device));
                _deviceTimesMap[knownDevice] = DateTime.Now;
				// The stored nearby instance takes on the new values, so listeners keep receiving
				// the same object.
				knownDevice.UpdateValuesWith(device);
				OnDeviceUpdate(knownDevice);
			}

			if (!_periodicTask.IsRunning)
			{
				_periodicTask.Start();
			}
		}

		public void AddDeviceRangeListener(IDeviceRangeListener listener)
		{
			_listeners.Add(listener);
		}

		public void RemoveDeviceRangeListener(IDeviceRangeListener listener)
		{
			_listeners.Remove(listener);
		}

		public Scanner.IScannerManager ScannerManager { get; set; }

		private void CheckOutOfRangeDevices()
		{
			foreach (var nearbyDevice in _nearbyDevices.ToList())
			{
				// A device last seen 30000 ms ago is kept, and one seen 30001 ms ago is dropped.
				// With checks every 5 s, removal comes up to about 5 s after the limit. A device
				// whose type is not being scanned is kept regardless of age.
				if (ScannerManager.IsScanning(nearbyDevice.DeviceType) && (DateTime.Now - _deviceTimesMap[nearbyDevice]).TotalMilliseconds > DeviceOutOfRangeTimeoutMilis)
				{
                    _nearbyDevices.Remove(nearbyDevice);
					nearbyDevice.SignalStrength = 0;
					OnDeviceExitsRange(nearbyDevice);
				}
			}

			// The task goes on while devices remain; an empty list leaves it idle until the next
			// report starts it again.
			if (!_nearbyDevices.Any())
			{
				_periodicTask.Stop();
			}
		}

		private void OnDeviceEntersRange(Model.Device device)
		{
			if (ScannerManager.IsScanning(device.DeviceType))
			{
				_listeners.DispatchEvents(p => p.OnDeviceEntersRange(device));
			}
		}

		private void OnDeviceUpdate(Model.Device device)
		{
			if (ScannerManager.IsScanning(device.DeviceType))
			{
				_listeners.DispatchEvents(p => p.OnDeviceUpdate(device));
			}
		}

		private void OnDeviceExitsRange(Model.Device device)
		{
			if (ScannerManager.IsScanning(device.DeviceType))
			{
				_listeners.DispatchEvents(p => p.OnDeviceExitsRange(device));
			}
		}
	}
}
