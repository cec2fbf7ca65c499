/*
 * Defines the contract for reading a sensor's nameplate. The callback gets status updates and then
 * one end call, whose Result holds the device ID, the mapped nameplate and the firmware string. A
 * separate noNameplateSet flag on the end call tells an unset nameplate apart from other outcomes.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for reading the sensor's nameplate
    /// </summary>
    public static class ReadNameplate
    {
        public class Parameter : SdkJobParameterBase { }

        public class Result
        {
            public string DeviceId { get; set; }
            public NameplateData Nameplate { get; set; }

            public string Firmware { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            void OnEnd(bool isSuccessful, bool noNameplateSet, string message, Result result);
        }
    }
}
