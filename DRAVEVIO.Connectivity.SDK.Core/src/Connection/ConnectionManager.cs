/*
 * Keeps one connector per communication type and one cached connection per device, and relays
 * connector events to the listeners registered for each device. GetConnectionAsync reuses an
 * active cached connection or opens one through a connector created lazily for the device's type.
 * ResolveConnector registers this manager as that connector's listener, so connection events
 * arrive here and are fanned out. The timeout is pushed to existing connectors when set and to new
 * ones when created.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	internal class ConnectionManager : IConnectionManager, IConnectionListener
	{
		/// <summary>
		/// Created lazily by ResolveConnector and never removed, so the timeout setter reaches
		/// every connector made so far.
		/// </summary>
		private readonly Dictionary<CommunicationType, IConnector> _connectors;
		private readonly Dictionary<Model.Device, List<IConnectionListener>> _connectionListeners;
		private readonly Dictionary<Model.Device, IDeviceConnection> _connections;

		private TimeSpan _connectionTimeout;

		public ConnectionManager()
		{
			_connectors = new Dictionary<CommunicationType, IConnector>();
			_connectionListeners = new Dictionary<Model.Device, List<IConnectionListener>>();
			_connections = new Dictionary<Model.Device, IDeviceConnection>();
			ConnectionTimeout = System.TimeSpan.FromSeconds(30);
		}

		public async Task<IDeviceConnection> GetConnectionAsync(Model.Device device, bool? pairWithDevice)
		{
			// Only a stored connection reporting IsActive counts. A stored but inactive one falls
			// through and is overwritten if a paired connection is opened.
			if (!IsConnected(device))
			{
                await Task.Delay(1000);
                // A null pairWithDevice defers to the device type's config: a type whose config
                // requires pairing gets a paired, cached connection.
                if (!pairWithDevice.HasValue)
				{
					pairWithDevice = device.DeviceType.GetConfig().IsPairingRequiredToCommunicate;
				}
				var connection = await ResolveConnector(device).OpenConnectionAsync(device, pairWithDevice.Value);

				// Unpaired connections are returned without being stored, so IsConnected stays
				// false for them and each later call opens another one.
				if (connection != null && pairWithDevice.Value)
				{
					_connections[device] = connection;
				}

				return connection;
			}

            return _connections[device];
		}

		public async Task<bool> CloseConnectionAsync(Model.Device device)
		{
			// Connected state is read before disposal removes the entry. The connector's close
			// runs only when the device was connected, and the result is true only if both hold.
			var result = IsConnected(device);
			DisposeConnection(device);
			return result && await ResolveConnector(device).CloseConnectionAsync(device);
		}

		public async Task CloseAllConnectionsAsync()
		{
			// Iterates over a copy because each close removes its key from _connections.
			foreach (var connectedDevice in _connections.Keys.ToList())
			{
				await CloseConnectionAsync(connectedDevice);
			}
		}

		public void AddConnectionListener(Model.Device device, IConnectionListener listener)
		{
			if (!_connectionListeners.ContainsKey(device))
			{
				_connectionListeners.Add(device, new List<IConnectionListener>());
			}

			if (!_connectionListeners[device].Contains(listener))
			{
				_connectionListeners[device].Add(listener);
			}
		}

		public void RemoveConnectionListener(Model.Device device, IConnectionListener listener = null)
		{
			if (device != null && _connectionListeners.ContainsKey(device))
			{
				if (listener == null)
				{
					_connectionListeners[device].Clear();
				}
				else
				{
					_connectionListeners[device].Remove(listener);
				}

				// Empty lists are dropped so that a device with no listeners leaves no entry.
				if (!_connectionListeners[device].Any())
				{
					_connectionListeners.Remove(device);
				}
			}
		}

		public TimeSpan ConnectionTimeout
		{
			get { return _connectionTimeout; }
			set
			{
				_connectionTimeout = value;
				foreach (var connector in _connectors.Values)
				{
					connector.ConnectionTimeout = _connectionTimeout;
				}
			}
		}

		public void OnDeviceConnected(Model.Device device, IDeviceConnection connection)
		{
			_connectionListeners.DispatchEvents(device, p => p.OnDeviceConnected(device, connection));
		}

		public void OnDeviceDisconnected(Model.Device device)
		{
			_connectionListeners.DispatchEvents(device, p => p.OnDeviceDisconnected(device));
		}

		public void OnDeviceConnectionFailed(Model.Device device)
		{
			_connectionListeners.DispatchEvents(device, p => p.OnDeviceConnectionFailed(device));
		}

		private void DisposeConnection(Model.Device device)
		{
			if (_connections.ContainsKey(device))
			{
				_connections[device].Dispose();
				_connections.Remove(device);
			}
		}

		private IConnector ResolveConnector(Model.Device device)
		{
			var communicationType = device.DeviceType.GetCommunicationType();
			if (!_connectors.ContainsKey(communicationType))
			{
				var connector = communicationType.GetConfig().ResolveConnector();
				connector.SetConnectorListener(this);
				connector.ConnectionTimeout = ConnectionTimeout;
				_connectors.Add(communicationType, connector);
			}

			return _connectors[communicationType];
		}

		private bool IsConnected(Model.Device device)
		{
			return _connections.ContainsKey(device) && _connections[device].IsActive;
		}
	}
}
