/*
 * Translates an SDK device type into the app's SensorTypeKey through a static table covering the
 * seven types in DeviceConstants.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers
{
	public static class DeviceTypeUtils
	{
		private static readonly Dictionary<DeviceType, SensorTypeKey> _deviceTypeToSensorType = new Dictionary<DeviceType, SensorTypeKey>
		{
			{DeviceConstants.SmartSensorDeviceType, SensorTypeKey.SmartSensor},
			{DeviceConstants.EdwinDeviceType, SensorTypeKey.Edwin},
			{DeviceConstants.PumpSensorDeviceType, SensorTypeKey.Pump},
			{DeviceConstants.AmbientSensorDeviceType, SensorTypeKey.Ambient},
			{DeviceConstants.CoMoMotorDeviceType, SensorTypeKey.CoMoMotor},
			{DeviceConstants.CoMoPumpDeviceType, SensorTypeKey.CoMoPump},
			{DeviceConstants.EcmDriveSensorDeviceType, SensorTypeKey.EcmDrive},
		};

		public static SensorTypeKey ToSensorTypeKey(this DeviceType deviceType)
		{
			// The indexer throws KeyNotFoundException for a device type missing from the table, so
			// a new type added to DeviceConstants also needs an entry here.
			return _deviceTypeToSensorType[deviceType];
		}
	}
}
