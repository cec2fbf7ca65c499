/*
 * Configures a sensor's power saving through an SDK job, using either values the user enters in a
 * popup or a config passed in the parameters. When the job succeeds and an asset is given, the new
 * feature is saved through AddFeatureUseCase, whose callbacks update the asset and finish the
 * flow. Without an asset, success is reported at once. _powerSavingConfig must be set before the
 * job runs, because the job-end handler and the success popup both read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SetPowerSavingUseCase : SdkBaseUseCase<ISdkJob, SetPowerSavingUseCase.Parameter, SetPowerSavingUseCase.ICallback>, Sensors.Contracts.Jobs.PowerSaving.ICallback, AddFeatureUseCase.ICallback
	{
		private readonly IPopupManager _popup;
		private readonly ILocalization _localization;
		private readonly AddFeatureUseCase _addFeatureUseCase;

		private PowerSavingConfig _powerSavingConfig;
		private Contracts.Views.IPopup _powerSavingPopup;

        /// <summary>
        /// Minimum gap, in hours, between one day's end time and the next day's start time; it is
        /// compared with TimeSpan.TotalHours values.
        /// </summary>
        private const int MinWeeklyContinuousDuration = 4;

		public SetPowerSavingUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization) : base(apiInvoker)
		{
			_popup = popup;
			_localization = localization;
			_addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
		}

		protected override async Task ExecuteUseCaseAsync()
		{
			if (Parameters.RequestValuesFromUser)
			{
                // Popup mode needs both the asset, to read its current configuration, and the
                // popup manager.
                if (Parameters.Asset == null || _popup == null) {
                    throw new System.NotSupportedException("Asset and Popup must be set if RequestValuesFromUser is true");
                }

				_powerSavingConfig = SensorFeatureUtils.GetPowerSavingConfiguration(Parameters.Asset);
				_powerSavingPopup = await _popup.ShowPowerSavingConfigPopupAsync(_powerSavingConfig, ValidateTimeIntervals, (dialogResult, powerSavingConfig) =>
				{
					if (dialogResult == DialogResult.Ok)
					{
						_powerSavingConfig = powerSavingConfig;
						Parameters.PowerSavingConfig = powerSavingConfig;
						// Offset of the local time zone in seconds at confirmation time, e.g. 7200
						// for UTC+2 or -18000 for UTC-5.
						Parameters.UtcOffset = (int) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
						// ExecuteJob is async void, so this call returns before the job finishes;
						// results arrive through OnJobEnd.
						ExecuteJob();

					}
					else
					{
						DispatchFail();
					}
				});
			}
			else
			{
				_powerSavingConfig = Parameters.PowerSavingConfig;
				ExecuteJob();
			}
		}

		protected override void OnNotSupportedForAssetType()
		{
			DispatchFail();
		}

		private async void ExecuteJob()
		{
			if (_popup != null)
				await _popup.ShowProgressAsync();
			await ExecuteSdkJobAsync();
		}

		async void Sensors.Contracts.Jobs.PowerSaving.ICallback.OnJobEnd(bool isSuccessful, string message)
		{
			if (isSuccessful)
			{
				if (_popup != null)
				{
					await _popup.HidePopupAsync(_powerSavingPopup);
				}

				// With an asset, the flow continues in the AddFeatureUseCase callbacks below,
				// which dispatch the final result.
				if (Parameters.Asset != null)
				{
					var request = FeatureFactorySmartSensor.BuildPowerSavingFeature(Parameters.Asset, _powerSavingConfig);
					await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = Parameters.Asset, Feature = request }, this);
				}
				else
				{
					DispatchSuccess();
				}
			}
			else
			{
				DispatchFail();
			}

			// The progress indicator shown in ExecuteJob is hidden after either outcome, and only
			// after the feature save has been awaited.
			if (_popup != null)
				await _popup.HideProgressAsync();
		}

		void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<DataModels.Requests.SensorFeatureValueRequest> features)
		{
			if (Parameters.Asset != null)
			{
				// The asset's feature list is replaced by the list returned from the save, keeping
				// the in-memory asset in step with it.
				Parameters.Asset.Sensor.Features = features;
				Parameters.Asset.IsPowerSavingEnabled = _powerSavingConfig.IsEnabled;
			}
			DispatchSuccess();

		}

		void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
		{
			DispatchFail(error?.Message);
		}

		/// <summary>
		/// Used by the popup to check user input. It returns true whenever weekly power saving is
		/// off, and returns false with a localized message in errorMessage when the weekly schedule
		/// is rejected.
		/// </summary>
		private bool ValidateTimeIntervals(PowerSavingConfig config, out string errorMessage)
		{
			errorMessage = null;
			if (!config.IsWeeklyPowerSavingEnabled)
				return true;
			//check if all durations are 0
			if (config.WeekConfig.Values.All(p => p.Duration == TimeSpan.Zero))
			{
				errorMessage = _localization.GetString("PowerSaving_AllDurationsAreZero");
				return false;
			}

			// Passes as soon as one day leaves a gap of at least MinWeeklyContinuousDuration hours
			// before the next day's start. For example, an end of 22:00 and a next start of 01:00
			// give 25 - 22 = 3 and fail, while a next start of 02:00 gives 4 and passes.
			foreach (var day in config.WeekConfig.Keys)
			{
                var endtime = config.WeekConfig[day].EndTime.TotalHours;
                var nextDayStartTime = config.WeekConfig[day.NextDay()].StartTime.TotalHours + 24;
                double distance = nextDayStartTime - endtime;
                if (distance >= MinWeeklyContinuousDuration) {
                    return true;
                }
			}
			errorMessage = _localization.GetString("PowerSaving_IntervalWarning");
			return false;
		}

		private async void DispatchSuccess()
		{
			if (_popup != null)
			{
				// A disabled config gets a plain confirmation message; an enabled one shows its
				// weekly schedule.
				if (!_powerSavingConfig.IsEnabled)
				{
					var message = _localization.GetString("Text_PowerSavingDisabled");
					await _popup.ShowMessageAsync(_localization.GetString("Title_OperationSuccessful"), message);
				} else
				{
					await _popup.ShowPowerSavingWeekDetailsAsync(_powerSavingConfig.WeeklySchedule);
				}
			}
			// The caller's callback fires only after the popup call has completed.
			Callback?.OnPowerSavingSuccess();
		}

		private async void DispatchFail(string message = null)
		{
			// Cancelling the popup passes no message, so only the callback runs.
			if (_popup != null && !string.IsNullOrEmpty(message))
			{
				await _popup.ShowMessageAsync(message, true, false);
			}
			Callback?.OnPowerSavingFail();
		}

		public class Parameter : Sensors.Contracts.Jobs.PowerSaving.Parameter
		{
			/// <summary>
			/// Defaults to true, so callers who want to apply PowerSavingConfig directly must set
			/// it to false.
			/// </summary>
			public bool RequestValuesFromUser { get; set; } = true;
		}

		public interface ICallback
		{
			void OnPowerSavingSuccess();
			void OnPowerSavingFail();
		}
	}
}
