/*
 * Gives smart-sensor jobs one typed async wrapper per sensor command, each built on the inherited
 * ExecuteCommandAsync with the device type, listener interface, argument type and result type.
 * Every wrapper passes the job itself as the listener, so SDK callbacks arrive on the virtual
 * handlers further down. Most handlers are empty, and a subclass overrides only the ones its
 * workflow needs. OnError turns each CommandError into a localized message or an auth callback,
 * then ends the job through EndAsync.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{   
    /// <summary>
    /// The job implements every listener interface for the commands below, so the same instance can
    /// be passed as `this` to every wrapper. TParameter must derive from SdkJobParameterBase, which
    /// supplies the SensorInfo used for authentication, and TCallback must be an ISdkJobCallback,
    /// which receives OnAidGenerated and OnAuthError.
    /// </summary>
    public abstract class SdkJobSmartSensorBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        ISmartSensorListener, IAuthenticateAidListener, IAuthenticateListener, ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>,
        IDeviceCommandListener, IListener, IAuthenticatePinListener, IAuthenticateResetListener ,IDamageReportListener,
        IFactoryResetListener , IReadBatteryListener, IReadCumulativeListener , IReadFirmwareListener ,IReadMacListener ,IReadMeasurementsListener ,
        IFlowEventListener<SmartSensorMeasurementsResponse>,IFlowEventListener, IReadNameplateListener , IReadTrendListener , IReadUidListener, ISelfTestListener , ISetPowerSavingConfigListener , ISetTimezoneListener , IWriteFirmwareListener ,
        IWriteNameplateListener , IWriteTimeListener,IReadRawDataListener,IFlowEventListener<byte[]>, IReadConfigListener, IWriteConfigListener, IWriteCalibratedDataListener, IReadCalibratedDataListener, IReadTrendOnDemandListener, ISetSpeedSyncListener
		where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {

		/// <summary>
		/// Adds no state of its own; localization and popup handling are passed straight to
		/// SdkJobBase.
		/// </summary>
		public SdkJobSmartSensorBase(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{

		}

        /// <summary>
        /// Chooses the authentication method: a PIN when a passkey is available, otherwise the
        /// sensor's authentication ID.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // An explicit passkey wins over SensorInfo's only when it is non-null. Passing ""
            // stops the fallback and leads to AID authentication even if SensorInfo holds a
            // passkey, while passing null with SensorInfo holding "1234" leads to a PIN login.
            if (!string.IsNullOrEmpty(passkey ?? Parameter.SensorInfo.AuthenticationPassKey))
            {
                // The passkey string is parsed as an int and cast to short, the argument type the
                // PIN command takes, so "1234" becomes 1234.
                var pk = (short) ParseUtils.ParseInt(passkey ?? Parameter.SensorInfo.AuthenticationPassKey);
                return await AuthenticateWithPasskeyAsync(pk);
            }

            // Reached when both the argument and the stored passkey are null or empty.
            return await AuthenticateWithAidAsync(Parameter.SensorInfo.AuthenticationID);
        }

        private async Task<bool> AuthenticateWithAidAsync(string aid)
        {
            // Sends AuthenticateAid with the ID string; its callback OnAuthenticateAidSuccess is a
            // no-op here.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IAuthenticateAidListener, string, bool>(
                SmartSensorCommands.AuthenticateAid, 
                CustomFlowEvents.AuthenticatingEvent, 
                this, aid);
        }

        private async Task<bool> AuthenticateWithPasskeyAsync(short passkey)
        {
            // Sends AuthenticatePin and shares AuthenticatingEvent with the other authentication
            // commands.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IAuthenticatePinListener, short, bool>(
                SmartSensorCommands.AuthenticatePin, 
                CustomFlowEvents.AuthenticatingEvent, 
                this, passkey);
        }

        protected async Task<bool> AuthenticateResetAsync(AuthenticateResetRequest passwords)
        {
            // Sends the AuthenticateReset request object as it stands, and reports under the same
            // AuthenticatingEvent as the login commands.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IAuthenticateResetListener, AuthenticateResetRequest, bool>(
                SmartSensorCommands.AuthenticateReset,
                CustomFlowEvents.AuthenticatingEvent,
                this, passwords);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // The timestamp is taken when this wrapper is called, as UTC epoch milliseconds, not
            // when the sensor receives it.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteTimeListener, long, bool>(
                SmartSensorCommands.WriteTime, 
                CustomFlowEvents.WriteTimeEvent, 
                this, DateUtils.GetUtcEpochMillisNow());
        }

        protected async Task<bool> SetTimeZoneAsync(int utcOffset)
        {
            // Forwards the offset unchanged as an int; no conversion or range check happens here.
            return await ExecuteCommandAsync<SmartSensorDeviceType, ISetTimezoneListener, int, bool>(
                SmartSensorCommands.SetTimezone, 
                CustomFlowEvents.SetTimeZoneEvent, 
                this, utcOffset);
        }

        protected async Task<bool> SetPowerSavingConfigAsync(SmartSensorPowerSavingConfig config)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, ISetPowerSavingConfigListener, 
                SmartSensorPowerSavingConfig, bool>(
                SmartSensorCommands.SetPowerSavingConfig, 
                CustomFlowEvents.SetPowerSavingIntervalEvent, 
                this, config);
        }

        /// <summary>
        /// No custom flow event is passed for this read, unlike the read wrappers that pass one.
        /// </summary>
        protected async Task<SmartSensorMeasurementsResponse> ReadMeasurementsAsync(SmartSensorMeasurementsRequest request)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadMeasurementsListener,
                 SmartSensorMeasurementsRequest, SmartSensorMeasurementsResponse>(
                SmartSensorCommands.ReadMeasurements,
                null,
                this, request);
        }

        protected async Task<SmartSensorTrend> ReadOnDemandMeasurementAsync(SmartSensorTrendOnDemandRequest request)
        {
            // Returns a single SmartSensorTrend for the on-demand request and reports under
            // ReadMeasurementOnDemand.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadTrendOnDemandListener,
                 SmartSensorTrendOnDemandRequest, SmartSensorTrend>(
                SmartSensorCommands.ReadTrendOnDemand,
                CustomFlowEvents.ReadMeasurementOnDemand,
                this, request);
        }

        protected async Task<byte[]> ReadRawDataAsync()
        {
            // The command argument is the literal true; progress reaches OnReadRawDataProgress and
            // the bytes reach OnResult(byte[]).
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadRawDataListener,
                bool, byte[]>(
                SmartSensorCommands.ReadRawData,
                null,
                this, true);
        }

        protected async Task<string> ReadFirmwareAsync()
        {
            // Commands that take no input use object as the argument type and pass null.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadFirmwareListener,
                object, string>(
                SmartSensorCommands.ReadFirmware,
                CustomFlowEvents.ReadingFirmwareEvent,
                this, null);
        }

        protected async Task<SmartSensorNameplate> ReadNameplateAsync()
        {
            // The flow event name is used as spelled, ReadingNamplateEvent.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadNameplateListener,
                object, SmartSensorNameplate>(
                SmartSensorCommands.ReadNameplate,
                CustomFlowEvents.ReadingNamplateEvent,
                this, null);
        }


        protected async Task<SmartSensorTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadConfigListener,
                object, SmartSensorTagConfig>(
                SmartSensorCommands.ReadConfig,
                CustomFlowEvents.ReadingConfig,
                this, null);
        }

        /// <summary>
        /// Writes the nameplate object as given; OnNameplateWriteSuccess is the matching callback.
        /// </summary>
        protected async Task<bool> WriteNamplateAsync(SmartSensorNameplate nameplate)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteNameplateListener, 
                SmartSensorNameplate, bool>(
                SmartSensorCommands.WriteNameplate,
                CustomFlowEvents.WriteNameplateEvent,
                this, nameplate);
        }

        protected async Task<bool> WriteConfigAsync(SmartSensorTagConfig config)
        {
            // Sends the whole tag config, typically one obtained from ReadConfigAsync and then
            // changed.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteConfigListener,
                SmartSensorTagConfig, bool>(
                SmartSensorCommands.WriteConfig,
                CustomFlowEvents.WriteConfig,
                this, config);
        }

        protected async Task<SmartSensorDamageReport> DamageReportAsync()
        {
            // Results surface through OnDamage or OnNoDamage, both empty here.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IDamageReportListener, 
                object, SmartSensorDamageReport>(
                SmartSensorCommands.DamageReport, 
                CustomFlowEvents.DamageReportEvent, 
                this, null);
        }

        protected async Task<bool> FactoryResetAsync()
        {
            // Passes no flow event and no argument.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IFactoryResetListener, 
                object, bool>(
                SmartSensorCommands.FactoryReset, 
                null,
                this, null);
        }

        protected async Task<bool> UpdateFirmwareAsync(SmartSensorFirmware firmware)
        {
            // Progress arrives through OnFirmwareProgress, OnFirmwareVerifing, OnFirmwareUpdating
            // and OnFirmwareUpdateComplete, all empty here.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteFirmwareListener, 
                SmartSensorFirmware, bool>(
                SmartSensorCommands.WriteFirmware, null, this, firmware);
        }

        protected async Task<SmartSensorCalibratedData> WriteCalibratedDataAsync(float measuredCurrent)
        {
            // Sends the measured current as a float and returns the calibrated data the command
            // produces.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteCalibratedDataListener,
                 float, SmartSensorCalibratedData>(
                 SmartSensorCommands.WriteCalibratedData,
                 CustomFlowEvents.WriteCalibratedData,
                 this, measuredCurrent);
        }

        protected async Task<SmartSensorCalibratedData> ReadCalibratedDataAsync()
        {
            // When no calibration exists, the listener path is OnCalibratedDataNotSet.
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadCalibratedDataListener,
                 object, SmartSensorCalibratedData>(
                SmartSensorCommands.ReadCalibratedData,
                CustomFlowEvents.ReadCalibratedData,
                this, null);
        }

        protected async Task<SmartSensorSelfTest> SelfTestAsync(SmartSensorSelfTestRequest request)
        {
            // Takes a request object and returns the SmartSensorSelfTest result; no flow event is
            // passed.
            return await ExecuteCommandAsync<SmartSensorDeviceType, ISelfTestListener,
                SmartSensorSelfTestRequest, SmartSensorSelfTest>(
                SmartSensorCommands.SelfTest, null,
                this, request);
        }

        protected async Task<bool> SetSyncSpeedAsync(SmartSensorSpeedSync request)
        {
            // Uses ISetSpeedSyncListener for the SetSpeedSync command and passes the request
            // unchanged.
            return await ExecuteCommandAsync<SmartSensorDeviceType, ISetSpeedSyncListener,
                SmartSensorSpeedSync, bool>(
                SmartSensorCommands.SetSpeedSync, null,
                this, request);
        }

        protected async Task<bool> StopAsync()
        {
            // Stop is typed against ISmartSensorProcessorListener rather than a command-specific
            // listener.
            return await ExecuteCommandAsync<SmartSensorDeviceType, ISmartSensorProcessorListener,
                object, bool>(
                SmartSensorCommands.Stop, null, 
                this, null);
        }



        //---------------------------------------------SDK EventHandler ---------------------------------------------

        public virtual void OnAuthenticateAidSuccess()
        {
        }

        public virtual void OnAuthenticatePinSuccess()
        {

        }

        public virtual void OnAidGenerated(string aid)
        {
            // Unlike OnError's auth branch, this forwards to Callback without a null check.
            Callback.OnAidGenerated(aid);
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

        public virtual void OnNameplateRead(SmartSensorNameplate nameplate)
        {
        }

        public virtual void OnNoNameplateSet(SmartSensorNameplate nameplate)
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

        public virtual void OnResultUpToDate(SmartSensorMeasurementsResponse measurements)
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

        public virtual void OnCumulativeRead(SmartSensorCumulative cumulative)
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

        public virtual void OnTrendOnDemandRead(SmartSensorTrend trend)
        {
        }

        public virtual void OnUidRead(string uid)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnResult(SmartSensorMeasurementsResponse result)
        {
        }

        public virtual void OnReadRawDataProgress(int current, int total)
        {

        }

        public virtual void OnResult(byte[] result)
        {

        }

        public virtual void OnConfigRead(SmartSensorTagConfig config)
        {
        }

        public virtual void OnConfigWrite()
        {

        }

        public virtual void OnCalibratedDataWriteSuccess(SmartSensorCalibratedData data)
        {

        }

        public virtual void OnCalibratedDataRead(SmartSensorCalibratedData data)
        {

        }

        public virtual void OnCalibratedDataNotSet()
        {

        }

        public virtual void OnSpeedMagRMSWriteComplete(bool success)
        {

        }

        /// <summary>
        /// Not virtual, so a subclass cannot override it and can only hide it with new.
        /// </summary>
        public void OnReadTrendOnDemandComplete(bool isSuccess)
        {

        }

        /// <summary>
        /// Also non-virtual; it stays empty for every subclass unless hidden.
        /// </summary>
        public void OnSetStartSyncComplete()
        {

        }

        

        /// <summary>
        /// Declared async void, so the SDK caller does not await the message popup or EndAsync.
        /// Every path except Auth shows a message and then falls through to the shared EndAsync at
        /// the end.
        /// </summary>
        public virtual async void OnError(CommandError error)
        {
            // Each non-returning branch overwrites this before it is shown, so the empty string
            // never reaches EndAsync.
            string errorMsg = "";

            switch (error.Type)
            {
                case CommandErrorType.Hardware:
                    // The localized template receives error.Code as its format argument.
                    errorMsg = string.Format(Localization.GetString("Text_HardwareError"), error.Code);
                    await ShowMessageAsync(errorMsg);
				    break;

                case CommandErrorType.Maintenance:
                    // Same pattern as Hardware, with a different localized template.
                    errorMsg = string.Format(Localization.GetString("Text_MaintenanceError"), error.Code);
                    await ShowMessageAsync(errorMsg);
				    break;

                case CommandErrorType.Auth:
                    // Callback is optional here and is skipped when null.
                    if (Callback != null)
                    {
                        Callback.OnAuthError();
                    }
                    // Ends with no message, a true third argument and DispatchEndEvent.Never. The
                    // return below keeps control away from the generic EndAsync so the job is not
                    // ended twice.
                    await EndAsync(false, null, true, DispatchEndEvent.Never);
                    return;

                case CommandErrorType.Lvdau:
                    // Code 319 is the only Lvdau code with its own message; any other code falls
                    // back to the communication error text.
                    if (error.Code == 319)
                    {
                        errorMsg = Localization.GetString("Text_MotorOffError");
                    }
                    else
                    {
                        errorMsg = Localization.GetString("Text_CommunicatingError");
                    }
                    await ShowMessageAsync(errorMsg);
                    break;

                default:
                    // Any other error type, including ones added to the enum later, gets the
                    // generic communication message.
                    errorMsg = Localization.GetString("Text_CommunicatingError");
                    await ShowMessageAsync(errorMsg);
				    break;                
            }

            // The shared ending for Hardware, Maintenance, Lvdau and default errors passes the
            // message that was just shown, a false third argument and the default end-event
            // dispatch.
            await EndAsync(false, errorMsg, false, DispatchEndEvent.Default);
        }


	}
}
