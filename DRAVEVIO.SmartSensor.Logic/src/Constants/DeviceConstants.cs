/*
 * Collects the SDK's singleton device type for each supported sensor family in one static class
 * and lists all seven in SupportedDeviceTypes. DeviceTypeUtils keys its sensor-type table on these
 * same fields.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;

namespace DRAVEVIO.SmartSensor.Logic.Constants
{
	public static class DeviceConstants
	{
		/// <summary>
		/// Each type name is fully qualified because the field has the same name as the SDK type,
		/// and an unqualified name here would resolve to the field rather than the type.
		/// EcmDriveDeviceType differs from its field name, so it needs no prefix.
		/// </summary>
		public static readonly DeviceType SmartSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations.SmartSensorDeviceType.Instance;
		public static readonly DeviceType EdwinDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations.EdwinDeviceType.Instance;
		public static readonly DeviceType PumpSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations.PumpSensorDeviceType.Instance;
		public static readonly DeviceType AmbientSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations.AmbientSensorDeviceType.Instance;
		public static readonly DeviceType CoMoMotorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations.CoMoMotorDeviceType.Instance;
		public static readonly DeviceType CoMoPumpDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations.CoMoPumpDeviceType.Instance;
		public static readonly DeviceType EcmDriveSensorDeviceType = EcmDriveDeviceType.Instance;

		/// <summary>
		/// Static initializers run in declaration order, so this array must stay below the fields
		/// it reads or it would capture null entries.
		/// </summary>
		public static readonly DeviceType[] SupportedDeviceTypes = {
																	   SmartSensorDeviceType,
																	   EdwinDeviceType,
																	   PumpSensorDeviceType,
																	   AmbientSensorDeviceType,
																	   CoMoMotorDeviceType,
																	   CoMoPumpDeviceType,
																	   EcmDriveSensorDeviceType
																   };
	}
}
