/*
 * Base for CoMo sensor jobs: it wraps each SDK command in a typed helper and also acts as the
 * listener for all of them. Each helper hands the inherited ExecuteCommandAsync a CoMoCommands
 * entry, an optional flow event, this instance as listener and any argument. Derived jobs await
 * that result to decide whether to go on. The success callbacks do nothing by default, so a
 * subclass overrides only the ones it needs. OnError turns an SDK error into a localized message,
 * shows it and ends the job as failed.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public abstract class SdkJobCoMoBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        ICoMoListener,
        IAuthenticateListener,
        ICoMoProcessorListener,
        IReadBatteryListener,
        IReadFirmwareListener,
        IReadConfigListener,
        IWriteConfigListener,
        IChangeSensorProfileListener,
        IWriteTimeListener,
        IChangeOperatingModeListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected async Task<bool> AuthenticateAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.Authenticate, CustomFlowEvents.AuthenticatingEvent, this);
        }

        protected async Task<CoMoTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.ReadConfig, CustomFlowEvents.ReadingConfig, this);
        }

        protected async Task<bool> WriteConfigAsync(CoMoTagConfig config)
        {
            return await ExecuteCommandAsync(CoMoCommands.WriteConfig, CustomFlowEvents.WriteConfig, this, config);
        }

        protected async Task<string> ReadFirmwareAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.ReadFirmware, CustomFlowEvents.ReadingFirmwareEvent, this);
        }

        protected async Task<bool> ChangeSensorProfileAsync(CoMoSensorProfile profile)
        {
            // Passes null instead of a flow event; it is the only helper here that does so.
            return await ExecuteCommandAsync(CoMoCommands.ChangeSensorProfile, null, this, profile);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.WriteTime, CustomFlowEvents.WriteTimeEvent, this, DateUtils.GetUtcEpochMillisNow());
        }

        /// <summary>
        /// Unlike the other listener methods this one is not virtual, so derived jobs cannot
        /// override the authentication success hook.
        /// </summary>
        public void OnAuthenticateSuccess()
        {
        }
        public virtual void OnBatteryRead(float batteryVoltage)
        {
        }
        public virtual void OnConfigRead(CoMoTagConfig config)
        {
        }
        public virtual void OnConfigWrite()
        {
        }
        public virtual void OnFirmwareRead(string firmwareVersion)
        {
        }
        public virtual void OnSensorProfileChanged()
        {
        }
        public virtual void OnTimeWriteSuccess()
        {
        }

        public virtual void OnOperatingModeChanged()
        {
        }

        /// <summary>
        /// A ResponseError fills the hardware error text with the code's integer value followed by
        /// its enum name in parentheses, while every other error type gets the generic
        /// communication text. The message is shown first and then passed to EndAsync as the
        /// failure reason. Being async void, this returns to the SDK caller at the first await.
        /// </summary>
        public virtual async void OnError(CoMoError error)
        {
            string message = "";
            if (error.Type == CoMoErrorType.ResponseError)
            {
                string errorCode = $"{(int)error.CommandErrorCode} ({error.CommandErrorCode})";
                message = string.Format(Localization.GetString("Text_HardwareError"), errorCode);
            }
            else
            {
                message = Localization.GetString("Text_CommunicatingError");
            }
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }
}
