using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// An interface to receive callbacks regarding <see cref="PumpSensorCommands.ReadMeasurements"/> command.
    /// </summary>
    public interface IReadMeasurementsListener : IPumpSensorProcessorListener, IFlowEventListener<PumpSensorMeasurementsResponse>
    {
        /// <summary>
        /// A callback to signal that results are up to date.
        /// </summary>
        /// <param name="measurements">Measurement data.</param>
        void OnResultUpToDate(PumpSensorMeasurementsResponse measurements);

        /// <summary>
        /// A callback to signal that battery has been read.
        /// </summary>
        /// <param name="batteryVoltage">Battery voltage.</param>
        void OnBatteryRead(float batteryVoltage);

        /// <summary>
        /// A callback to signal that self test has been completed.
        /// </summary>
        /// <param name="result">Last self test result.</param>
        void OnSelfTestComplete(SmartSensorSelfTest result);

        /// <summary>
        /// A callback to signal that read trend on demand command is complete.
        /// </summary>
        /// <param name="isSuccess">true - if the procedure was successful, otherwise - false.</param>
        void OnReadTrendOnDemandComplete(bool isSuccess);
    }
}
