using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Commands
{
    /// <summary>
    /// Contains all available SmartSensor commands to execute on device.
    /// </summary>
    public static class SmartSensorCommands
    {
        /// <summary>
        /// Declares new instance without specifying generic types.
        /// </summary>
        /// <typeparam name="TListener">The expected Listener interface type.</typeparam>
        /// <typeparam name="TInput">Request object type.</typeparam>
        /// <typeparam name="TOutput">Response object type.</typeparam>
        /// <param name="reference">Optional parameter, allows type inference. Just set SmartSensorCommands reference as argument.</param>
        /// <param name="processorType">Type of processor to use.</param>
        /// <param name="isConnectionRequired">Used only for commands that generate Aid, set to false to skip connection.</param>
        /// <returns>New instance of SmartSensorDeviceCommand</returns>
        private static SmartSensorDeviceCommand<TListener, TInput, TOutput>
            New<TListener, TInput, TOutput>
            (SmartSensorDeviceCommand<TListener, TInput, TOutput> reference,
                                       Type processorType,
                                       bool isConnectionRequired = SmartSensorConfig.IsConnectionRequired)
            where TListener : ISmartSensorProcessorListener
        {
            // The reference argument is never read. It exists only so the compiler can infer
            // TListener, TInput and TOutput from the field being initialized, so callers need not
            // spell out the generic types. Each field below passes itself while its own
            // initializer is still running, so the value passed is always null. That is harmless
            // because nothing dereferences it. Because isConnectionRequired defaults to a
            // compile-time constant, every command declared here requires a connection, since none
            // passes false.
            return new SmartSensorDeviceCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        /// <summary>
        /// Authenticates against the device with AID or username and password.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IAuthenticateAidListener, string, bool>
                    AuthenticateAid = New(AuthenticateAid,
                                          typeof(AuthenticateAidProcessor));

        /// <summary>
        /// Authenticates against the device with AID or username and password.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IAuthenticatePinListener, short, bool>
                    AuthenticatePin = New(AuthenticatePin,
                                          typeof(AuthenticatePinProcessor));

        /// <summary>
        /// Changes the password stored on the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IAuthenticateResetListener, AuthenticateResetRequest, bool>
                    AuthenticateReset = New(AuthenticateReset,
                                            typeof(AuthenticateResetProcessor));
        
        /// <summary>
        /// Reads measurements from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadMeasurementsListener, SmartSensorMeasurementsRequest, SmartSensorMeasurementsResponse>
                    ReadMeasurements = New(ReadMeasurements,
                                           typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// Reads raw data from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadRawDataListener, bool, byte[]>
                    ReadRawData = New(ReadRawData,
                                      typeof(ReadRawDataProcessor));

        /// <summary>
        /// Reads UID from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadUidListener, object, string>
                    ReadUid = New(ReadUid,
                                  typeof(ReadUidProcessor));

        /// <summary>
        /// Reads MAC from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadMacListener, object, string>
                    ReadMac = New(ReadMac,
                                  typeof(ReadMacProcessor));

        /// <summary>
        /// Reads firmware information from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadFirmwareListener, object, string>
                    ReadFirmware = New(ReadFirmware,
                                       typeof(ReadFirmwareProcessor));

        /// <summary>
        /// Reads battery information from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadBatteryListener, object, float>
                    ReadBattery = New(ReadBattery,
                                      typeof(ReadBatteryProcessor));

        /// <summary>
        /// Reads nameplate configuration from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadNameplateListener, object, SmartSensorNameplate>
                    ReadNameplate = New(ReadNameplate,
                                        typeof(ReadNameplateProcessor));

        /// <summary>
        /// Reads tag config from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadConfigListener, object, SmartSensorTagConfig>
                    ReadConfig = New(ReadConfig,
                                     typeof(ReadConfigProcessor));

        /// <summary>
        /// Writes nameplate configuration from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IWriteNameplateListener, SmartSensorNameplate, bool>
                    WriteNameplate = New(WriteNameplate,
                                         typeof(WriteNameplateProcessor));

        /// <summary>
        /// Writes firmware update to device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IWriteFirmwareListener, SmartSensorFirmware, bool>
                    WriteFirmware = New(WriteFirmware,
                                        typeof(WriteFirmwareProcessor));

        /// <summary>
        /// Writes current time to the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IWriteTimeListener, long, bool>
                    WriteTime = New(WriteTime,
                                    typeof(WriteTimeProcessor));

        /// <summary>
        /// Writes integration time, measurement interval, and post measurement delay to the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IWriteConfigListener, SmartSensorTagConfig, bool>
                    WriteConfig = New(WriteConfig,
                                      typeof(WriteConfigProcessor));

        /// <summary>
        /// Reads cumulative velocity, acceleration and temperature from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadCumulativeListener, object, SmartSensorCumulative>
                    ReadCumulative = New(ReadCumulative,
                                         typeof(ReadCumulativeProcessor));

        /// <summary>
        /// Reads trend on demand from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadTrendOnDemandListener, SmartSensorTrendOnDemandRequest, SmartSensorTrend>
                    ReadTrendOnDemand = New(ReadTrendOnDemand,
                                            typeof(ReadTrendOnDemandProcessor));

        /// <summary>
        /// Reads historical trends from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadTrendListener, SmartSensorTrendRequest, List<SmartSensorTrend>>
                    ReadTrend = New(ReadTrend,
                                  typeof(ReadTrendProcessor));

        /// <summary>
        /// Perform self test of the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<ISelfTestListener, SmartSensorSelfTestRequest, SmartSensorSelfTest>
                    SelfTest = New(SelfTest,
                                   typeof(SelfTestProcessor));

        /// <summary>
        /// Updates the timezone of the device for next synchronization transmitted.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<ISetTimezoneListener, int, bool>
                    SetTimezone = New(SetTimezone,
                                      typeof(SetTimezoneProcessor));

        /// <summary>
        /// Returns the device to IDLE mode.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<ISmartSensorProcessorListener, object, bool>
                    Stop = New(Stop,
                               typeof(StopProcessor));

        /// <summary>
        /// Factory resets the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IFactoryResetListener, object, bool>
                    FactoryReset = New(FactoryReset,
                                       typeof(FactoryResetProcessor));

        /// <summary>
        /// Powers off the device and powers it up after 30 seconds.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<ISmartSensorProcessorListener, object, bool>
                    FlightMode = New(FlightMode,
                                        typeof(FlightModeProcessor));

        /// <summary>
        /// Set power saving configuration to the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<ISetPowerSavingConfigListener, SmartSensorPowerSavingConfig, bool>
                    SetPowerSavingConfig = New(SetPowerSavingConfig,
                                               typeof(SetPowerSavingConfigProcessor));

        /// <summary>
        /// Starts damage report command to the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IDamageReportListener, object, SmartSensorDamageReport>
                    DamageReport = New(DamageReport,
                                       typeof(DamageReportProcessor));

        /// <summary>
        /// Reads calibrated data from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IReadCalibratedDataListener, object, SmartSensorCalibratedData>
                    ReadCalibratedData = New(ReadCalibratedData,
                                             typeof(ReadCalibratedDataProcessor));

        /// <summary>
        /// Writes calibrated data from the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IWriteCalibratedDataListener, float, SmartSensorCalibratedData>
                    WriteCalibratedData = New(WriteCalibratedData,
                                              typeof(WriteCalibratedDataProcessor));

        /// <summary>
        /// Writes speed magnitude RMS to the device.
        /// </summary>
        public static readonly SmartSensorDeviceCommand<IWriteSpeedMagRMSListener, SmartSensorSpeedMagRMS, bool>
                    WriteSpeedMagRMS = New(WriteSpeedMagRMS,
                                           typeof(WriteSpeedMagRMSProcessor));

        /// <summary>
        /// Sets speed synchronization occurrence during the day
        /// </summary>
        public static readonly SmartSensorDeviceCommand<ISetSpeedSyncListener, SmartSensorSpeedSync, bool>
                    SetSpeedSync = New(SetSpeedSync,
                                        typeof(SetSpeedSyncProcessor));
    }
}
