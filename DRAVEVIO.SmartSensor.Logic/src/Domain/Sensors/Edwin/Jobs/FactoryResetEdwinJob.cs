/*
 * Resets an Edwin sensor. The job connects, authenticates with a null passkey, reads the settings,
 * raises a reset request in the settings flags and writes the settings back; EndAsync reports
 * success only after the write succeeds. The reset type decides which request is made.
 * IsResetTypeSupported and IsSupportedAsync let callers check beforehand whether a reset type or
 * firmware can be reset.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Utils;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class FactoryResetEdwinJob
        : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public FactoryResetEdwinJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync(null))
                {
                    EdwinSettings settings = await ReadSettingsAsync();

                    // set trend reset or default settings flag
                    if (parameter.ResetType == ResetType.TrendReset)
                    {
                        // Adds to the flags read from the sensor rather than replacing them: with
                        // Flags 0, a trend reset writes 1.
                        settings.Flags = (byte)(settings.Flags + 1);
                    }
                    else
                        if (parameter.ResetType == ResetType.FactoryReset)
                    {
                        // With Flags 0, a factory reset writes 2. Any other reset type leaves the
                        // flags as read, and the settings are still written back.
                        settings.Flags = (byte)(settings.Flags + 2);
                    }

                    if (await WriteSettingsAsync(settings))
                    {
                        await EndAsync(true, null, false, DispatchEndEvent.Default);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        public bool IsResetTypeSupported(ResetType resetType)
        {
            return resetType == ResetType.FactoryReset || resetType == ResetType.TrendReset;
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // Support depends on the "EnableResetSensor" feature for the sensor type and firmware
            // version, not on the reset type.
            return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableResetSensor");
        }
    }
}
