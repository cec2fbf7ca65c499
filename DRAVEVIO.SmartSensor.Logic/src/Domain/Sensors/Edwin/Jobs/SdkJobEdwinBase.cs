/*
 * Base for Edwin sensor jobs that wraps each SDK Edwin command in a typed protected method. Each
 * wrapper calls ExecuteCommandAsync with the command, an optional flow event, this instance as the
 * listener and the command's argument, and returns the command's result. Because the class
 * implements the listener interfaces itself, the SDK reports outcomes and progress to the virtual
 * hooks below, most of them empty, which derived jobs override where they need them. Derived jobs
 * call the wrappers in order from ExecuteJobAsync. OnError turns SDK errors into a message or an
 * auth callback and ends the job.
 */
using System;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public abstract class SdkJobEdwinBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
         IEdwinListener,
         IReadMeasurementsListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobEdwinBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        /// <summary>
        /// The key is chosen in order: the argument, then SensorInfo.AuthenticationPassKey, then
        /// AuthenticationID. An empty-string argument is not null, so it gets past ?? and is then
        /// replaced by AuthenticationID through the IsNullOrEmpty check.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            var passKey = passkey ?? Parameter.SensorInfo.AuthenticationPassKey;
            if (string.IsNullOrEmpty(passKey))
            {
                passKey = Parameter.SensorInfo.AuthenticationID;
            }

            // The parsed int is narrowed to 16 bits; in an unchecked context only the low bits are
            // kept, so 70000 becomes 4464.
            var key = (ushort)ParseUtils.ParseInt(passKey);

            // Passing this as the listener means the SDK answers through OnAuthenticateSuccess,
            // and failures through OnError.
            bool authenticated = await ExecuteCommandAsync<EdwinDeviceType, IAuthenticateListener, ushort, bool>(
                 EdwinCommands.Authenticate,
                 CustomFlowEvents.AuthenticatingEvent,
                 this,
                     key
             );
            return authenticated;
        }

        /// <summary>
        /// Uses the same flow event as plain authentication, so both show the same progress state.
        /// </summary>
        protected async Task<bool> AuthenticateResetAsync(EdwinChangePassKey passwords)
        {
            bool reset = await ExecuteCommandAsync<EdwinDeviceType, IAuthenticateResetListener, EdwinChangePassKey, bool>(
                 EdwinCommands.AuthenticateReset,
                 CustomFlowEvents.AuthenticatingEvent,
                 this,
                  passwords
             );
            return reset;
        }

        /// <summary>
        /// Sends the current UTC time as Unix epoch seconds, taken when the call is made.
        /// </summary>
        protected async Task<bool> WriteTimeAsync()
        {
            var write = await ExecuteCommandAsync<EdwinDeviceType, IWriteTimeListener, long, bool>
                (
                     EdwinCommands.WriteTime,
                     CustomFlowEvents.WriteTimeEvent,
                     this,
                     DateUtils.GetUtcEpochSecondsNow()
                );
            return write;
        }

        /// <summary>
        /// No flow event is passed here; the result arrives through the returned task and through
        /// OnResult.
        /// </summary>
        protected async Task<EdwinMeasurementResponse> ReadMeasurementsAsync(EdwinMeasurementRequest request)
        {
            return await ExecuteCommandAsync<EdwinDeviceType, IReadMeasurementsListener, EdwinMeasurementRequest, EdwinMeasurementResponse>
                (
                     EdwinCommands.ReadMeasurements,
                     null,
                     this,
                    request
                );
        }

        /// <summary>
        /// Commands that take no input use object as the argument type and pass null.
        /// </summary>
        protected async Task<EdwinNameplate> ReadNameplateAsync()
        {
            var nameplate = await ExecuteCommandAsync<EdwinDeviceType, IReadNameplateListener, object, EdwinNameplate>
                (
                     EdwinCommands.ReadNameplate,
                     CustomFlowEvents.ReadingNamplateEvent,
                     this,
                     null
                );
            return nameplate;
        }

        protected async Task<bool> WriteNamplateAsync(EdwinNameplate nameplate)
        {
            bool write = await ExecuteCommandAsync<EdwinDeviceType, IWriteNameplateListener, EdwinNameplate, bool>
                (
                    EdwinCommands.WriteNameplate,
                    CustomFlowEvents.WriteNameplateEvent,
                    this,
                    nameplate
                );
            return write;
        }

        protected async Task<string> ReadFirmwareRevisionAsync()
        {
            string firmware = await ExecuteCommandAsync<EdwinDeviceType, IReadFirmwareRevisionListener, object, string>
                (
                     EdwinCommands.ReadFirmwareRevision,
                     CustomFlowEvents.ReadingFirmwareEvent,
                     this,
                     null
                );
            return firmware;
        }

        protected async Task<string> ReadManufacturerNameAsync()
        {
            string name = await ExecuteCommandAsync<EdwinDeviceType, IReadManufacturerNameListener, object, string>
                (
                     EdwinCommands.ReadManufacturerName,
                     CustomFlowEvents.ReadingManufacturerNameEvent,
                     this,
                     null
                );
            return name;
        }

        protected async Task<string> ReadHardwareRevisionAsync()
        {
            string hardware = await ExecuteCommandAsync<EdwinDeviceType, IReadHardwareRevisionListener, object, string>
                (
                     EdwinCommands.ReadHardwareRevision,
                     CustomFlowEvents.ReadingHardwareRevisionEvent,
                     this,
                     null
                );
            return hardware;
        }

        /// <summary>
        /// No flow event is passed; progress comes through OnFirmwareProgress and completion
        /// through OnFirmwareUpdateComplete. WriteFirmwareEdwinJob ends its job from that
        /// completion hook.
        /// </summary>
        protected async Task<bool> UpdateFirmwareAsync(EdwinFirmware firmware)
        {
            bool update = await ExecuteCommandAsync<EdwinDeviceType, IWriteFirmwareListener, EdwinFirmware, bool>
                (
                     EdwinCommands.WriteFirmware,
                     null,
                     this,
                     firmware
                );
            return update;
        }

        /// <summary>
        /// Awaitable like the others despite the missing Async suffix; no flow event is attached.
        /// </summary>
        protected async Task<EdwinSelfTestData> ReadSelfTest()
        {
            var data = await ExecuteCommandAsync<EdwinDeviceType, IReadSelfTestListener, object, EdwinSelfTestData>
                (
                     EdwinCommands.ReadSelfTest,
                     null,
                     this,
                     null
                );

            return data;
        }

        /// <summary>
        /// Chunk progress is reported through OnRawDataProgress and the full byte array through
        /// OnRawDataEnd.
        /// </summary>
        protected async Task<byte[]> ReadRawDataAsync()
        {
            var data = await ExecuteCommandAsync<EdwinDeviceType, IReadRawDataListener, object, byte[]>
                (
                     EdwinCommands.ReadRawData,
                     CustomFlowEvents.ReadingRawDataEvent,
                     this,
                     null
                );

            return data;
        }

        protected async Task<EdwinSettings> ReadSettingsAsync()
        {
            var data = await ExecuteCommandAsync<EdwinDeviceType, IReadSettingsListener, object, EdwinSettings>
                (
                     EdwinCommands.ReadSettings,
                     CustomFlowEvents.ReadingConfig,
                     this,
                     null
                );

            return data;
        }

        protected async Task<bool> WriteSettingsAsync(EdwinSettings settings)
        {
            bool write = await ExecuteCommandAsync<EdwinDeviceType, IWriteSettingsListener, EdwinSettings, bool>
                (
                     EdwinCommands.WriteSettings,
                     CustomFlowEvents.WriteConfig,
                     this,
                     settings
                );

            return write;
        }

        //IAuthenticateResetListener
        public virtual void OnAuthenticateResetSuccess(byte[] aesKey)
        {
        }
        public virtual void OnAuthenticateResetFail()
        {
        }

        //IAuthenticateListener
        public virtual void OnAuthenticateSuccess(byte[] aesKey)
        {
        }

        //IReadTrendListener
        public virtual void OnTrendProgress(EdwinTrend measurement, int count)
        {
            // Besides OnError, this is the only listener hook here with a body: it forwards the
            // running count of trend records with the historical-data flow event.
            OnEvent(CustomFlowEvents.ReadingHistoricalDataEvent, count);
        }

        //IReadMesurementListener
        public virtual void OnResult(EdwinMeasurementResponse result)
        {
        }

        //IReadTrendOnDemandListener
        public void OnReadTrendOnDemandComplete(bool isSuccess)
        {
        }
        /// <summary>
        /// Empty by default; derived jobs override it to receive self-test data.
        /// </summary>
        public virtual void OnSelfTestComplete(EdwinSelfTestData data)
        {
            
        }

        //IFaultDetectionListener
        public virtual void OnFaultDetectionConfigured()
        {
        }

        //IWriteTimeListener
        public virtual void OnWriteTimeSuccess()
        {
        }

        //IReadNameplateListener
        public virtual void OnNameplateRead(EdwinNameplate nameplate)
        {
        }

        //IWriteNameplateListener
        public virtual void OnNameplateWriteSuccess()
        {
        }

        //IReadFirmwareRevision
        public virtual void OnFirmwareRevisionRead(string firmwareRevision)
        {
        }

        //IReadHardwareRevisionListener
        public virtual void OnHardwareRevisionRead(string hardwareRevision)
        {
        }

        //IReadManufacturerNameListener
        public virtual void OnManufacturerNameRead(string manufacturerName)
        {
        }

        //IWriteFirmwareListener
        public virtual void OnResult(object result)
        {
        }
        /// <summary>
        /// WriteFirmwareEdwinJob overrides this to turn the counts into percentages.
        /// </summary>
        public virtual void OnFirmwareProgress(int current, int total)
        {
        }
        /// <summary>
        /// Empty here; WriteFirmwareEdwinJob overrides it to end the job successfully.
        /// </summary>
        public virtual void OnFirmwareUpdateComplete()
        {
        }
        /// <summary>
        /// A callback for reading self test from Edwin.
        /// </summary>
        public virtual void OnSelfTestRead(EdwinSelfTestData selfTestData)
        {
        }

        /// <summary>
        /// A callback for reading raw data bytes from Edwin.
        /// </summary>
        public virtual void OnRawDataEnd(byte[] data)
        {
        }
        /// <summary>
        /// Empty by default; override to follow raw-data transfer progress.
        /// </summary>
        public virtual void OnRawDataProgress(int current, int total)
        {
        }

        /// <summary>
        /// A callback for reading Settings.
        /// </summary>
        /// <param name="settings">Edwin settings</param>
        public virtual void OnSettingsRead(EdwinSettings settings)
        {
        }

        /// <summary>
        /// A callback for writing Settings.
        /// </summary>
        public virtual void OnSettingsWriteComplete()
        {
        }

        //IErrorListener
        public async virtual void OnError(EdwinError error)
        {
            // Being async void, the SDK's call returns at the first await and does not wait for
            // the message or for EndAsync.
            string message = "";
            switch (error.Type)
            {
                // ExceptionCaught and any error type not listed share the generic communication
                // message.
                case EdwinErrorType.ExceptionCaught:
                default:
                    {
                        message = Localization.GetString("Text_CommunicatingError");
                        await ShowMessageAsync(message);
                        break;
                    }
                case EdwinErrorType.Hardware:
                    {
                        // The localized text is a format string; the device's error code fills its
                        // placeholder.
                        message = string.Format(Localization.GetString("Text_HardwareError"), error.Code);
                        await ShowMessageAsync(message);
                        break;
                    }
                // An auth error shows no message. It notifies the callback, ends with
                // DispatchEndEvent.Never and returns before the shared EndAsync below.
                case EdwinErrorType.Auth:
                    {
                        Callback?.OnAuthError();
                        await EndAsync(false, null, false, DispatchEndEvent.Never);
                        return;
                    }
            }

            // Reached only by the communication and hardware paths, ending the job as failed with
            // the message that was shown.
            await EndAsync(false, message);
        }
    }
}
