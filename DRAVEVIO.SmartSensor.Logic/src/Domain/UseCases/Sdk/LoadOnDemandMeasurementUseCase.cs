/*
 * Runs the on-demand measurement SDK job for an asset and relays its progress and result. The
 * asset is marked as communicating before the job starts. Each status change updates the asset's
 * flag and status text and is passed to the caller as progress. The job's end clears the flag and
 * refreshes the text before success or failure is reported.
 */
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using JobParameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
	public class LoadOnDemandMeasurementUseCase : SdkBaseUseCase<JobParameter.ISdkJob, LoadOnDemandMeasurementUseCase.Parameter, LoadOnDemandMeasurementUseCase.ICallback>,
		JobParameter.ICallback,
		Sensors.Contracts.Jobs.ISdkJobCallback
	{
		public LoadOnDemandMeasurementUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
		{
		}
		
		protected override async Task ExecuteUseCaseAsync()
		{
			if (Parameters.Asset != null)
			{
				Parameters.Asset.IsCommunicating = true;
			}
			await ExecuteSdkJobAsync();
		}

		protected override void OnNotSupportedForAssetType()
		{
			Callback?.OnMeasurementOnDemandFail(string.Empty);
		}

		void JobParameter.ICallback.OnJobEnd(bool isSuccessful, Result result, string message)
		{
			// Called with no status, which clears IsCommunicating and refreshes the text before
			// the caller sees the result.
			UpdateStatus();
			if (isSuccessful)
			{
				Callback?.OnMeasurementOnDemandSuccess(result);
			}
			else
			{
				Callback?.OnMeasurementOnDemandFail(message);
			}
		}
		
		void JobParameter.ICallback.OnStatusChanged(string status)
		{
			UpdateStatus(status);
		}

		/// <summary>
		/// A null status means the job has ended: IsCommunicating becomes false, and no progress
		/// callback is sent. Any other status sets IsCommunicating to true and is forwarded. The
		/// asset part is skipped when there is no asset.
		/// </summary>
		private void UpdateStatus(string status = null)
		{
			if (Parameters.Asset != null)
			{
				Parameters.Asset.IsCommunicating = status != null;
				Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset, status);
			}
			if (status != null)
			{
				Callback?.OnMeasurementOnDemanProgress(status);
			}
		}

		public new class Parameter : JobParameter.Parameter
		{
		}

		public interface ICallback
		{
			void OnMeasurementOnDemandSuccess(JobParameter.Result result);
			void OnMeasurementOnDemandFail(string message);
			void OnMeasurementOnDemanProgress(string message);
		}
	}
}
