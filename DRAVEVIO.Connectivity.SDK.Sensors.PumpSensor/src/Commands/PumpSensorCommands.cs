using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors;
using IReadCumulativeListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadCumulativeListener;
using IReadMeasurementsListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadMeasurementsListener;
using IReadNameplateListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadNameplateListener;
using IReadTrendListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadTrendListener;
using IReadTrendOnDemandListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadTrendOnDemandListener;
using IWriteNameplateListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IWriteNameplateListener;
using ReadCumulativeProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.ReadCumulativeProcessor;
using ReadMeasurementsProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.ReadMeasurementsProcessor;
using ReadNameplateProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.ReadNameplateProcessor;
using ReadTrendOnDemandProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.ReadTrendOnDemandProcessor;
using ReadTrendProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.ReadTrendProcessor;
using SelfTestProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.SelfTestProcessor;
using WriteNameplateProcessor = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.WriteNameplateProcessor;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands
{
    /// <summary>
    /// Predefined Pump sensor commands.
    /// </summary>
    public static class PumpSensorCommands
    {
        /// <summary>
        /// Builds one predefined command. The reference argument exists only so the compiler can
        /// infer TListener, TInput and TOutput from the field that receives the result; each field
        /// passes itself, so its generic signature is written once, in the field type. Because a
        /// static field initializer reads its own field before assigning it, the value passed here
        /// is always null, so this method must never read or dereference it. Only processorType and
        /// isConnectionRequired reach the command. The TListener constraint means a field can only
        /// be declared with a listener type derived from ISmartSensorProcessorListener. That is why
        /// Stop can use the base interface itself.
        /// </summary>
        private static PumpSensorCommand<TListener, TInput, TOutput> New<TListener, TInput, TOutput>(PumpSensorCommand<TListener, TInput, TOutput> reference, Type processorType, bool isConnectionRequired = true)
            where TListener : ISmartSensorProcessorListener
        {
            // A fresh instance is created on every call, and each field calls this exactly once
            // when the class is initialized. As a result, every predefined command is a single
            // shared instance, and two fields never share one. Static initializers run in the
            // textual order of the fields. No initializer here reads another field's value, so
            // reordering or adding fields does not change any result. isConnectionRequired
            // defaults to true, and every field above also passes true explicitly; a command that
            // should run without a connection must pass false. The processor type is handed over
            // without validation, so a type that does not fit the command is not caught here.
            return new PumpSensorCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        #region Pump Sensor

        /// <summary>
        /// Reads speed, topspeed and temperature measurements from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadMeasurementsListener, PumpSensorMeasurementsRequest, PumpSensorMeasurementsResponse> ReadMeasurements = New(ReadMeasurements, typeof(ReadMeasurementsProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads nameplate from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadNameplateListener, PumpSensorNameplateReadRequest, PumpSensorNameplate> ReadNameplate = New(ReadNameplate, typeof(ReadNameplateProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes nameplate onto the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IWriteNameplateListener, PumpSensorNameplateWriteRequest, bool> WriteNameplate = New(WriteNameplate, typeof(WriteNameplateProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads cumulative operation hours from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadCumulativeListener, object, PumpSensorCumulative> ReadCumulative = New(ReadCumulative, typeof(ReadCumulativeProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads trend from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadTrendListener, PumpSensorTrendRequest, List<PumpSensorTrend>> ReadTrend = New(ReadTrend, typeof(ReadTrendProcessor), isConnectionRequired: true);

        /// <summary>
        /// Performs self-test.
        /// </summary>
        public static readonly PumpSensorCommand<ISelfTestListener, bool, SmartSensorSelfTest> SelfTest = New(SelfTest, typeof(SelfTestProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads trend on demand from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadTrendOnDemandListener, PumpSensorTrendOnDemandRequest, PumpSensorTrend> ReadTrendOnDemand = New(ReadTrendOnDemand, typeof(ReadTrendOnDemandProcessor), isConnectionRequired: true);

        #endregion

        #region Simple commands

        /// <summary>
        /// Sends authentication with AID to the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IAuthenticateAidListener, string, bool> AuthenticateAid = New(AuthenticateAid, typeof(AuthenticateAidProcessor), isConnectionRequired: true);

        /// <summary>
        /// Sends authentication with PIN to the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IAuthenticatePinListener, short, bool> AuthenticatePin = New(AuthenticatePin, typeof(AuthenticatePinProcessor), isConnectionRequired: true);

        /// <summary>
        /// Sends passphrase for sensor's continuous operation.
        /// </summary>
        public static readonly PumpSensorCommand<IAuthenticateResetListener, AuthenticateResetRequest, bool> AuthenticateReset = New(AuthenticateReset, typeof(AuthenticateResetProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads raw data from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadRawDataListener, bool, byte[]> ReadRawData = New(ReadRawData, typeof(ReadRawDataProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads UID from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadUidListener, object, string> ReadUid = New(ReadUid, typeof(ReadUidProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads MAC from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadMacListener, object, string> ReadMac = New(ReadMac, typeof(ReadMacProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads firmware from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadFirmwareListener, object, string> ReadFirmware = New(ReadFirmware, typeof(ReadFirmwareProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads battery from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadBatteryListener, object, float> ReadBattery = New(ReadBattery, typeof(ReadBatteryProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes firmware onto the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IWriteFirmwareListener, SmartSensorFirmware, bool> WriteFirmware = New(WriteFirmware, typeof(WriteFirmwareProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes current device date and time to the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IWriteTimeListener, long, bool> WriteTime = New(WriteTime, typeof(WriteTimeProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes time zone to the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<ISetTimezoneListener, int, bool> SetTimezone = New(SetTimezone, typeof(SetTimezoneProcessor), isConnectionRequired: true);

        /// <summary>
        /// Stops current operation with the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<ISmartSensorProcessorListener, object, bool> Stop = New(Stop, typeof(StopProcessor), isConnectionRequired: true);

        /// <summary>
        /// Performs factory reset on the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IFactoryResetListener, object, bool> FactoryReset = New(FactoryReset, typeof(FactoryResetProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes power savings mode to the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<ISetPowerSavingConfigListener, SmartSensorPowerSavingConfig, bool> SetPowerSavingConfig = New(SetPowerSavingConfig, typeof(SetPowerSavingConfigProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads damage report from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IDamageReportListener, object, SmartSensorDamageReport> DamageReport = New(DamageReport, typeof(DamageReportProcessor), isConnectionRequired: true);

        /// <summary>
        /// Reads configuration parameters from the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IReadConfigListener, object, SmartSensorTagConfig> ReadConfig = New(ReadConfig, typeof(ReadConfigProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes configuration parameters to the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<IWriteConfigListener, SmartSensorTagConfig, bool> WriteConfig = New(WriteConfig, typeof(WriteConfigProcessor), isConnectionRequired: true);

        /// <summary>
        /// Writes speed synchronization parameter onto the sensor.
        /// </summary>
        public static readonly PumpSensorCommand<ISetSpeedSyncListener, SmartSensorSpeedSync, bool> SetSpeedSync = New(SetSpeedSync, typeof(SetSpeedSyncProcessor), isConnectionRequired: true);

        #endregion
    }
}
