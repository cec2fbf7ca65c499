/*
 * Defines the contract for a password-change job: a parameter with old and new passwords, a
 * callback reporting success and a message, and two job queries, the default passkey and
 * IsAidSupported.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for changing the password
    /// </summary>
    public static class ChangePassword
    {
        public class Parameter : SdkJobParameterBase
        {
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            string GetDefaultPasskey();
            bool IsAidSupported();
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
