/*
 * Writes a nameplate to a sensor: it opens the session and authenticates, then, if the nameplate
 * belongs to another device, reads this device's current nameplate and attaches it before mapping
 * and writing. The job ends with success only when the write returns true; a failed session,
 * authentication, read or write stops it there.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class WriteNameplateEdwinJob : SdkJobEdwinBase<Parameter, ICallback>,
        Contracts.Jobs.WriteNameplate.ISdkJob
    {
        public WriteNameplateEdwinJob(ILocalization localization, IPopupManager popup = null) :
            base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
                return;

            if (!await AuthenticateAsync(null))
                return;

            // The owner id is set by ReadNameplateEdwinJob, so a nameplate read from sensor A and
            // written to sensor B takes this branch and picks up B's own sensor data first.
            if (parameter.Nameplate.OwnerSensorId != parameter.SensorInfo.DeviceID)
            {
                var nameplate = await ReadNameplateAsync();
                if (nameplate == null)
                    return;

                // The caller's parameter object is changed in place, so after this run it reads as
                // owned by this device.
                parameter.Nameplate.OwnerSensorId = parameter.SensorInfo.DeviceID;
                parameter.Nameplate.SensorData = nameplate;
            }

            var mapper = new NameplateMapperEdwin();
            // Converts the job-level nameplate, including any sensor data attached above, back
            // into the SDK form that the write command expects.
            EdwinNameplate nameplateObj = mapper.Map(parameter.Nameplate);
            if (!await WriteNamplateAsync(nameplateObj))
                return;

            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
