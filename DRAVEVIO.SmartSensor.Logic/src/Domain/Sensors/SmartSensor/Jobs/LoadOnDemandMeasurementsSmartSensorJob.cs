/*
 * Takes one on-demand measurement from a smart sensor: after connecting and authenticating it
 * reads a trend, maps it with the asset into measurement data through
 * MeasurementsMapperSmartSensor, and stores that in _result, which OnEnd hands to the callback.
 * Status changes are forwarded to the callback as they come.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    /// <summary>
    /// Has the sensor take one measurement now and hands it on as a measurement with that single
    /// trend.
    /// </summary>
    public class LoadOnDemandMeasurementsSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Device parameters the mapper needs; a new mapper is built from them on each successful
        /// read.
        /// </summary>
        private readonly IDeviceParameters _deviceParameters;

        private Result _result;

        public LoadOnDemandMeasurementsSmartSensorJob(ILocalization localization, IPopupManager popup, IDeviceParameters deviceParameters)
            : base(localization, popup)
        {
            _deviceParameters = deviceParameters;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Cleared first so that a run that fails before mapping never hands OnEnd a result
            // left from an earlier run.
            _result = null;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The sensor's own nameplate is read for the request, as none is given.
                    var trend = await ReadOnDemandMeasurementAsync(new SmartSensorTrendOnDemandRequest());
                    // A null trend ends the chain without EndAsync(true) and leaves _result null.
                    if (trend != null)
                    {
                        var measurementsMapper = new MeasurementsMapperSmartSensor(_deviceParameters);
                        _result = new Result { MeasurementData = measurementsMapper.MapOnDemand(parameter.Asset, trend) };
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // _result is passed as it stands: null unless a trend was read and mapped.
            Callback?.OnJobEnd(isSuccessful, _result, message);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }
    }
}
