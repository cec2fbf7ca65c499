/*
 * Runs the SDK write-time job for a sensor and turns its outcome into a success or failure
 * callback. Unsupported asset types and failed jobs both report OnWriteTimeFail, and the job's
 * message is not passed on.
 */
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteTimeUseCase : SdkBaseUseCase<ISdkJob, WriteTimeUseCase.Parameter, WriteTimeUseCase.ICallback>, ICallback
	{
        public class Parameter : Domain.Sensors.Contracts.Jobs.WriteTime.Parameter 
        {
        }

		public interface ICallback
		{
			void OnWriteTimeFail();
			void OnWriteTimeSuccess();
		}

		public WriteTimeUseCase(IApiInvoker apiInvoker) : base(apiInvoker) { }

		protected override async Task ExecuteUseCaseAsync()
		{
			await ExecuteSdkJobAsync();
		}

		protected override void OnNotSupportedForAssetType()
		{
			Callback?.OnWriteTimeFail();
		}

		/// <summary>
		/// Explicit implementation of the job's callback, which the job calls when it finishes.
		/// </summary>
		void Domain.Sensors.Contracts.Jobs.WriteTime.ICallback.OnJobEnd(bool isSuccessful, string message)
		{
			if (isSuccessful)
			{
				Callback?.OnWriteTimeSuccess();
			}
			else
			{
				Callback?.OnWriteTimeFail();
			}
		}
	}
}
