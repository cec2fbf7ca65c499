/*
 * Shared base for pump sensor jobs that wraps each pump sensor command in a protected helper,
 * passing the command, an optional flow event, the job itself as listener and the command's
 * argument to ExecuteCommandAsync, and returning its typed result. Derived jobs chain these
 * helpers after BeginAsync, authenticating first and calling EndAsync(true) once the command
 * succeeds. The same instance receives the sensor's notifications through IPumpSensorListener,
 * where most handlers are empty virtual methods. OnError turns a command error into a localized
 * message, shows it and ends the job as failed, except for authentication errors, which go to the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public abstract class SdkJobPumpSensorBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, IPumpSensorListener

        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobPumpSensorBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        /// <summary>
        /// Chooses PIN authentication when a passkey is available, taken from the argument or else
        /// from the sensor info, and AID authentication otherwise.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // The ?? only replaces null, so an explicit empty passkey is used as it is and leads
            // to the AID branch even when the sensor info holds a passkey.
            if (!string.IsNullOrEmpty(passkey ?? Parameter.SensorInfo.AuthenticationPassKey))
            {
                // The parsed int is narrowed to short; without a checked context, values outside
                // the short range wrap, e.g. 70000 becomes 70000 - 65536 = 4464.
                short key = (short)ParseUtils.ParseInt(passkey ?? Parameter.SensorInfo.AuthenticationPassKey);
                return await AuthenticateWithPasskeyAsync(key);
            }
            else
            {
                return await AuthenticateWithAidAsync(Parameter.SensorInfo.AuthenticationID);
            }
        }

        private async Task<bool> AuthenticateWithAidAsync(string aid)
        {
            // Both authentication paths, and the reset below, share the same AuthenticatingEvent.
            return await ExecuteCommandAsync(PumpSensorCommands.AuthenticateAid, CustomFlowEvents.AuthenticatingEvent, this, aid);
        }

        private async Task<bool> AuthenticateWithPasskeyAsync(short passkey)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.AuthenticatePin, CustomFlowEvents.AuthenticatingEvent, this, passkey);
        }

        protected async Task<bool> AuthenticateResetAsync(AuthenticateResetRequest passwords)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.AuthenticateReset, CustomFlowEvents.AuthenticatingEvent, this, passwords);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // Sends the current UTC time as milliseconds since the Unix epoch, read at the moment
            // of the call.
            return await ExecuteCommandAsync(PumpSensorCommands.WriteTime, CustomFlowEvents.WriteTimeEvent, this, DateUtils.GetUtcEpochMillisNow());
        }

        protected async Task<bool> SetTimeZoneAsync(int utcOffset)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.SetTimezone, CustomFlowEvents.SetTimeZoneEvent, this, utcOffset);
        }

        protected async Task<bool> SetPowerSavingConfigAsync(SmartSensorPowerSavingConfig config)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.SetPowerSavingConfig, CustomFlowEvents.SetPowerSavingIntervalEvent, this, config);
        }

        protected async Task<PumpSensorMeasurementsResponse> ReadMeasurementsAsync(PumpSensorMeasurementsRequest request)
        {
            // Measurements, raw data, factory reset, firmware write, self test, speed sync and
            // stop pass null for the flow event.
            return await ExecuteCommandAsync(PumpSensorCommands.ReadMeasurements, null, this, request);
        }

        protected async Task<byte[]> ReadRawDataAsync()
        {
            return await ExecuteCommandAsync(PumpSensorCommands.ReadRawData, null, this, false);
        }

        protected async Task<string> ReadFirmwareAsync()
        {
            // Commands that take no input, such as this one, pass null as the argument.
            return await ExecuteCommandAsync(PumpSensorCommands.ReadFirmware, CustomFlowEvents.ReadingFirmwareEvent, this, null);
        }

        protected async Task<PumpSensorNameplate> ReadNameplateAsync(PumpSensorNameplateReadRequest request)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.ReadNameplate, CustomFlowEvents.ReadingNamplateEvent, this, request);
        }

        protected async Task<bool> WriteNamplateAsync(PumpSensorNameplateWriteRequest request)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.WriteNameplate, CustomFlowEvents.WriteNameplateEvent, this, request);
        }

        protected async Task<SmartSensorDamageReport> DamageReportAsync()
        {
            return await ExecuteCommandAsync(PumpSensorCommands.DamageReport, CustomFlowEvents.DamageReportEvent, this, null);
        }

        protected async Task<bool> FactoryResetAsync()
        {
            return await ExecuteCommandAsync(PumpSensorCommands.FactoryReset, null, this, null);
        }

        protected async Task<bool> UpdateFirmwareAsync(SmartSensorFirmware firmware)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.WriteFirmware, null, this, firmware);
        }

        protected async Task<SmartSensorTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync(PumpSensorCommands.ReadConfig, CustomFlowEvents.ReadingConfig, this, null);
        }

        protected async Task<bool> WriteConfigAsync(SmartSensorTagConfig config)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.WriteConfig, CustomFlowEvents.WriteConfig, this, config);
        }

        protected async Task<SmartSensorSelfTest> SelfTestAsync(bool triggerNewTest)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.SelfTest, null, this, triggerNewTest);
        }

        protected async Task<bool> SetSyncSpeedAsync(SmartSensorSpeedSync request)
        {
            return await ExecuteCommandAsync(PumpSensorCommands.SetSpeedSync, null, this, request);
        }

        protected async Task<bool> StopAsync()
        {
            return await ExecuteCommandAsync(PumpSensorCommands.Stop, null, this, null);
        }

        #region IPumpSensorListener Implementation

        /// <summary>
        /// Empty defaults for the listener; a derived job overrides the ones whose notifications it
        /// needs, as the raw data job does for read progress.
        /// </summary>
        public virtual void OnAuthenticateAidSuccess()
        {
        }

        public virtual void OnAuthenticatePinSuccess()
        {
        }

        /// <summary>
        /// Passes a generated AID straight on to the callback, if one is set.
        /// </summary>
        public virtual void OnAidGenerated(string aid)
        {
            Callback?.OnAidGenerated(aid);
        }

        public virtual void OnAuthenticateResetSuccess()
        {
        }

        public virtual void OnTimeWriteSuccess()
        {
        }

        public virtual void OnFirmwareRead(string firmwareVersion)
        {
        }

        public virtual void OnNameplateRead(PumpSensorNameplate nameplate)
        {
        }

        public virtual void OnNoNameplateSet(PumpSensorNameplate nameplate)
        {
        }

        public virtual void OnDamage(SmartSensorDamageReport report)
        {
        }

        public virtual void OnNoDamage()
        {
        }

        public virtual void OnFactoryResetSuccess()
        {
        }

        public virtual void OnTimezoneSet()
        {
        }

        public virtual void OnTimeIntervalSetSuccess()
        {
        }

        public virtual void OnBatteryRead(float batteryVoltage)
        {
        }

        public virtual void OnSelfTestComplete(SmartSensorSelfTest result)
        {
        }

        public virtual void OnFirmwareProgress(int current, int total)
        {
        }

        public virtual void OnFirmwareVerifing()
        {
        }

        public virtual void OnFirmwareUpdating()
        {
        }

        public virtual void OnFirmwareUpdateComplete()
        {
        }

        public virtual void OnMacRead(string mac)
        {
        }

        public virtual void OnTrendStart(int expectedCount)
        {
        }

        public virtual void OnTrendProgress(SmartSensorTrend trend, int current, int total)
        {
        }

        public virtual void OnTrendEnd(IEnumerable<SmartSensorTrend> trends)
        {
        }

        public virtual void OnUidRead(string uid)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnReadRawDataProgress(int current, int total)
        {
        }

        public virtual void OnResult(byte[] result)
        {
        }

        public virtual void OnResultUpToDate(PumpSensorMeasurementsResponse measurements)
        {
        }

        public virtual void OnResult(PumpSensorMeasurementsResponse result)
        {
        }

        public virtual void OnCumulativeRead(PumpSensorCumulative cumulative)
        {
        }

        public virtual void OnTrendProgress(PumpSensorTrend trend, int current, int total)
        {
        }

        public virtual void OnTrendEnd(IEnumerable<PumpSensorTrend> trends)
        {
        }

        public virtual void OnConfigRead(SmartSensorTagConfig config)
        {
        }

        public virtual void OnConfigWrite()
        {
        }

        /// <summary>
        /// These two are not virtual, so derived jobs cannot override them.
        /// </summary>
        public void OnReadTrendOnDemandComplete(bool isSuccess)
        {
        }

        public void OnSetStartSyncComplete()
        {
        }

        /// <summary>
        /// Being async void, its caller cannot await it or observe its exceptions; the message and
        /// the end of the job follow asynchronously.
        /// </summary>
        public virtual async void OnError(CommandError error)
        {
            // Every branch that reaches the final EndAsync sets this, so the job ends with the
            // same text that was shown.
            string message = "";

            switch (error.Type)
            {
                case CommandErrorType.Hardware:
                    // Hardware and maintenance errors insert the error code into a localized
                    // template before showing it.
                    message = string.Format(Localization.GetString("Text_HardwareError"), error.Code);
                    await ShowMessageAsync(message);
                    break;
                case CommandErrorType.Maintenance:
                    message = string.Format(Localization.GetString("Text_MaintenanceError"), error.Code);
                    await ShowMessageAsync(message);
                    break;
                case CommandErrorType.Auth:
                    Callback?.OnAuthError();
                    // Authentication failures show no message; the callback is told instead, the
                    // job ends as failed with DispatchEndEvent.Never, and the early return skips
                    // the generic EndAsync below.
                    await EndAsync(false, null, true, DispatchEndEvent.Never);
                    return;
                case CommandErrorType.Lvdau:
                    // Lvdau errors map code 319 and code 321 to their own texts and any other code
                    // to the generic communication text.
                    if (error.Code == 319)
                    {
                        message = Localization.GetString("Text_MotorOffError");
                    }
                    else if (error.Code == 321)
                    {
                        message = Localization.GetString("Text_InputParameterError");
                    }
                    else
                    {
                        message = Localization.GetString("Text_CommunicatingError");
                    }
                    await ShowMessageAsync(message);
                    break;
                default:
                    // Error types not listed above fall back to the generic communication text.
                    message = Localization.GetString("Text_CommunicatingError");
                    await ShowMessageAsync(message);
                    break;
            }
            // Runs only after the message has been shown, ending the job as failed and passing the
            // same text on.
            await EndAsync(false, message);
        }

        #endregion
    }
}
