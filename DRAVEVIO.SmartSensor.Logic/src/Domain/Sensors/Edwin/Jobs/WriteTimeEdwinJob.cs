/*
 * Runs as a chain of sensor steps: connect, authenticate, write the time, then end; each step
 * starts only if the one before returned true.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Sets the sensor's clock to the phone's current UTC time.
    /// </summary>
    public class WriteTimeEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        public WriteTimeEdwinJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // EndAsync(true) is reached only when all three steps succeeded; any false
                    // stops the chain here.
                    if (await WriteTimeAsync())
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The outcome goes to the callback only if one is set; with no callback, nothing is
            // reported.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
