/*
 * Retrieves raw data from a sensor while a progress popup is shown, then stores the resulting
 * feature on the backend. Execution opens the popup, keeps a reference to it, and starts the SDK
 * job. The job's progress and status feed the popup. When the job ends, the popup closes and any
 * feature result goes to AddFeatureUseCase, whose callback makes the final report. _isSuccessful
 * carries the job's flag from OnJobEnd to that later callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using JobParameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
	public class RetrieveRawDataUseCase : SdkBaseUseCase<JobParameter.ISdkJob, RetrieveRawDataUseCase.Parameter, RetrieveRawDataUseCase.ICallback>,
		JobParameter.ICallback,
		Sensors.Contracts.Jobs.ISdkJobCallback,
		AddFeatureUseCase.ICallback
	{
		private readonly IPopupManager _popup;
		private readonly ILocalization _localization;
		private readonly AddFeatureUseCase _addFeatureUseCase;
		private IRawDataPopup _rawDataPopup;
		/// <summary>
		/// The job's success flag, kept until AddFeatureUseCase reports back.
		/// </summary>
		private bool _isSuccessful;

		public RetrieveRawDataUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization) : base(apiInvoker)
		{
			_popup = popup;
			_localization = localization;
			_addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
		}
		
		protected override async Task ExecuteUseCaseAsync()
		{
			// The popup reference is set before the job starts, so progress callbacks have a
			// target and OnJobEnd does not return early.
			_rawDataPopup = await _popup.ShowRetrieveRawDataPopupAsync(OnPopupClosed);
			await ExecuteSdkJobAsync();
		}

		protected override void OnNotSupportedForAssetType()
		{
			Callback?.OnRetrieveRawDataNotCompleted();
		}

		private void OnPopupClosed(DialogResult dialogResult)
		{
			// Abort clears the popup reference. Any later OnJobEnd then returns early, so the
			// caller is notified only once.
			if (dialogResult == DialogResult.Abort)
			{
				_rawDataPopup = null;
				Callback?.OnRetrieveRawDataNotCompleted();
				Stop();
			}
		}

		async void JobParameter.ICallback.OnJobEnd(bool isSuccessful, string message, SensorFeatureRequest result)
		{
			if (_rawDataPopup == null)
			{
				return;
			}
			
			_isSuccessful = isSuccessful;
			_rawDataPopup.CloseRawDataPopup();
			// A feature result is stored even when isSuccessful is false; the stored flag then
			// reaches OnRetrieveRawDataCompleted. Without a result, the caller gets the
			// not-completed callback with no message.
			if (result != null)
			{
				await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
				{
					Asset = Parameters.Asset,
					Feature = result
				}, this);
			}
			else
			{
				Callback?.OnRetrieveRawDataNotCompleted();
			}

		}

		/// <summary>
		/// These update the popup only while it is open. After a cancel the reference is null.
		/// </summary>
		void JobParameter.ICallback.OnReadRawDataProgress(int percentage)
		{
			_rawDataPopup?.SetPercentage(percentage);
		}

		void JobParameter.ICallback.OnStatusChanged(string status)
		{
			_rawDataPopup?.SetRawDataStatus(status);
		}

		/// <summary>
		/// The final success report, sent only after the feature is saved, with the job's flag
		/// rather than the save's.
		/// </summary>
		void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(System.Collections.Generic.List<SensorFeatureValueRequest> features)
		{
			Callback?.OnRetrieveRawDataCompleted(_isSuccessful);
		}

		void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
		{
			Callback?.OnRetrieveRawDataNotCompleted(error.Message);
		}
		
		public new class Parameter : JobParameter.Parameter
		{
		}

		public interface ICallback
		{
			void OnRetrieveRawDataCompleted(bool isSuccessful);
			void OnRetrieveRawDataNotCompleted(string message = null);
		}
	}
}
