/*
 * Runs a sensor factory reset through an SDK job and turns the job's end into success or fail
 * callbacks. A reset type that the job reports as unsupported fails at once, without running the
 * job. The two IsSupported methods let callers check a sensor type, reset type or firmware version
 * beforehand.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	public class ResetSensorUseCase : SdkBaseUseCase<ISdkJob, ResetSensorUseCase.Parameter, ResetSensorUseCase.ICallback>, Sensors.Contracts.Jobs.FactoryReset.ICallback
	{
		public ResetSensorUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
		{

		}

		protected override async Task ExecuteUseCaseAsync()
		{
			if (SdkJob.IsResetTypeSupported(Parameters.ResetType))
			{
				await ExecuteSdkJobAsync();
			}
			else
			{
				OnNotSupportedForAssetType();
			}
		}

		protected override void OnNotSupportedForAssetType()
		{
			Callback?.OnResetSensorFail();
		}

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion = null)
        {
            // The job is resolved by sensor type key, so the firmware check asks the job that
            // would run the reset. The base IsSupported check runs first and skips the job query
            // when it is false.
            var job = DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey);
            var retVal = IsSupported(sensorTypeKey);
            if (retVal) {
                retVal = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);
            }
            return retVal;
        }

		void Sensors.Contracts.Jobs.FactoryReset.ICallback.OnJobEnd(bool isSuccessful, string message)
		{
			// The job's message is not passed on; callers only learn whether the reset succeeded
			// or failed.
			if (isSuccessful)
			{
				Callback?.OnResetSensorSuccess();
			}
			else
			{
				Callback?.OnResetSensorFail();
			}
		}

        public bool IsSupported(SensorTypeKey sensorTypeKey, ResetType resetType) {
            var job = DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey);
            return IsSupported(sensorTypeKey) && job.IsResetTypeSupported(resetType);
        }

		public class Parameter : Sensors.Contracts.Jobs.FactoryReset.Parameter
		{

		}

		public interface ICallback
		{
			void OnResetSensorFail();
			void OnResetSensorSuccess();
		}
	}
}
