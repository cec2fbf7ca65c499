/*
 * Changes a sensor's passkey in four steps: a popup collects and validates the old and new
 * passkeys, an inner AuthenticationUseCase checks the old passkey, the backend is told the new
 * passkey, and finally the change-password SDK job runs. Each step after the popup starts from the
 * previous step's callback, and every outcome ends in DispatchSuccess or DispatchFail, which hide
 * the progress popup. If the job fails, the old passkey is restored on the backend. _errorMessage
 * is shared between OnAuthError and OnJobEnd and is reset at the start of each execution.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangePassword;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
	public class ChangePasswordUseCase : SdkBaseUseCase<Sensors.Contracts.Jobs.ChangePassword.ISdkJob, ChangePasswordUseCase.Parameter, ChangePasswordUseCase.ICallback>, Sensors.Contracts.Jobs.ChangePassword.ICallback,
		ISdkJobCallback,
		AuthenticationUseCase.ICallback
	{
		private const int PasskeyLength = 4;
		private readonly AuthenticationUseCase _authenticationUseCase;
		private readonly ILocalization _localization;
		private readonly AssetRepository _assetRepo;
		/// <summary>
		/// Set by OnAuthError; when set, it replaces the job's own message in OnJobEnd.
		/// </summary>
		private string _errorMessage;

		public ChangePasswordUseCase(IApiInvoker apiInvoker, ILocalization localization) : base(apiInvoker)
		{
			_authenticationUseCase = new AuthenticationUseCase(apiInvoker);
			_assetRepo = new AssetRepository();
			_localization = localization;
		}
		
		protected override async Task ExecuteUseCaseAsync()
		{
			// Cleared so a message from an earlier run cannot leak into this one.
			_errorMessage = null;
			await Popup.ShowProgressAsync();
			// The default passkey comes from the job and is handed to the popup.
			// ValidateUserInputs gates the OK button's input. Nothing further happens unless the
			// result is Ok.
			await Popup.ShowChangePasswordPopupAsync(ValidateUserInputs, SdkJob.GetDefaultPasskey(), async (dialogResult, oldPassword, newPassword) =>
			{
				if (dialogResult == DialogResult.Ok)
				{
					Parameters.OldPassword = oldPassword;
					Parameters.NewPassword = newPassword;
					await ValidateIfPasskeyCorrectAsync();
				}
			});
		}

		protected override void OnNotSupportedForAssetType()
		{
			Callback?.OnChangePasswordFail(string.Empty);
		}

		/// <summary>
		/// The inner authentication reports back through the AuthenticationUseCase.ICallback
		/// members below. The connection is left open so the change job can follow, and its error
		/// messages and passkey prompt are turned off so this class reports the failure itself.
		/// </summary>
		private async Task ValidateIfPasskeyCorrectAsync()
		{
			await Popup.ShowProgressAsync();
			await _authenticationUseCase.ExecuteAsync(new AuthenticationUseCase.Parameter
			{
				Asset = Parameters.Asset,
				Passkey = Parameters.OldPassword,
				ShowEnterPasskeyIfFails = false,
				AutoConnectionClose = false,
				ShowErrorMessages = false,
			}, this);
		}
		
		/// <summary>
		/// The backend learns the new passkey before the sensor job runs; OnJobEnd undoes this if
		/// the job fails.
		/// </summary>
		async void AuthenticationUseCase.ICallback.OnAuthenticationSuccess()
		{
			await ChangePasskeyAsync();
		}

		void AuthenticationUseCase.ICallback.OnAuthenticationFail()
		{
			DispatchFail(_localization.GetString("Error_ChangePasswordAuthFail"));
		}

		void AuthenticationUseCase.ICallback.OnAidGenerated(string aid)
		{
			// do nothing
		}
		
		private async Task ChangePasskeyAsync()
		{
			if (await PostPasskeyAsync(Parameters.NewPassword))
			{
				// Base error messages are turned off for the job; failures reach the caller
				// through OnJobEnd instead.
				Parameters.ShowErrorMessages = false;
				await ExecuteSdkJobAsync();
			}
		}

		/// <summary>
		/// On failure the backend passkey is set back to the old one first, then the caller is
		/// told. The message from OnAuthError wins over the job's message.
		/// </summary>
		async void Sensors.Contracts.Jobs.ChangePassword.ICallback.OnJobEnd(bool isSuccessful, string message)
		{
			if (isSuccessful)
			{
				DispatchSuccess();
			}
			else
			{
				await RestorePasskeyAsync(Parameters.OldPassword);
				DispatchFail(_errorMessage ?? message);
			}
		}
		
		/// <summary>
		/// The job is cancelled after the error message is recorded, so OnJobEnd can report this
		/// message.
		/// </summary>
		protected override async void OnAuthError()
		{
			_errorMessage = _localization.GetString("Error_ChangePasswordAuthFail");
			await SdkJob.CancelAsync();
		}

		/// <summary>
		/// Returns true only if the success handler set the flag before InvokeAsync finished. On
		/// failure this method already dispatches the failure, so the caller only has to stop.
		/// </summary>
		private async Task<bool> PostPasskeyAsync(string passkey)
		{
			bool success = false;
			var sensorId = Parameters.Asset.Sensor.SensorIdentifier;
			var sensorType = (int) Parameters.SensorInfo.SensorTypeKey.SensorType;
			await ApiInvoker.InvokeAsync(SensorApi
				.PostSensorPassKey(sensorId, sensorType, passkey)
				.OnSuccesAsync(async response =>
				{
					await SavePasskeyChangeAsync(sensorId, sensorType, passkey);
					success = true;
				})
				.OnFailure(resp =>
				{
					DispatchFail(resp.Message);
				}));
			return success;
		}
		
		/// <summary>
		/// There is no failure handler, so a failed restore only leaves the result false.
		/// </summary>
		private async Task<bool> RestorePasskeyAsync(string passkey)
		{
			bool success = false;
			var sensorId = Parameters.Asset.Sensor.SensorIdentifier;
			var sensorType = (int) Parameters.SensorInfo.SensorTypeKey.SensorType;
			await ApiInvoker.InvokeAsync(SensorApi
				.RestoreSensorPassKey(sensorId, sensorType, passkey)
				.OnSuccesAsync(async response =>
				{
					await SavePasskeyChangeAsync(sensorId, sensorType, passkey);
					success = true;
				}));
			return success;
		}

		/// <summary>
		/// The new passkey is stored in three places: in memory on SensorInfo, as an AID where
		/// needed, and, if an asset exists, in the local asset repository.
		/// </summary>
		private async Task SavePasskeyChangeAsync(string sensorId, int sensorType, string passkey)
		{
			Parameters.SensorInfo.AuthenticationPassKey = passkey;
			await SavePasskeyAsAidIfNecessaryAsync(sensorId, sensorType, passkey);
			if (Parameters.Asset != null)
			{
				await _assetRepo.PutAsync(Parameters.Asset);
			}
		}

		/// <summary>
		/// Runs only for jobs without AID support. There the passkey is posted as the AID, and the
		/// default passkey is sent as null. The result is true unless the post fails.
		/// </summary>
		private async Task<bool> SavePasskeyAsAidIfNecessaryAsync(string sensorId, int sensorType,
			string passkey)
		{
			var success = true;
			if (!SdkJob.IsAidSupported())
			{
				if (passkey == SdkJob.GetDefaultPasskey())
				{
					passkey = null;
				}
				await ApiInvoker.InvokeAsync(SensorApi
					.PostSensorAID(sensorId, sensorType, passkey)
					.OnSucces(resp =>
					{
						Parameters.SensorInfo.AuthenticationID = passkey;
					})
					.OnFailure(resp =>
					{
						success = false;
					}));
			}
			return success;
		}

		/// <summary>
		/// The checks run in order and the first failure shows its message. Example: old "1234",
		/// new "12", confirm "1234" reports a mismatch, not a length error, because the mismatch is
		/// checked before the new length. Old "1234", new and confirm "5678" returns true.
		/// </summary>
		private bool ValidateUserInputs(string oldPassword, string newPassword, string confirmPassword)
		{
			if (oldPassword?.Length != PasskeyLength)
			{
				Popup.ShowMessageAsync(_localization.GetString("Error_OldPassKeyLength"));
				return false;
			}

			if (confirmPassword != newPassword)
			{
				Popup.ShowMessageAsync(_localization.GetString("Error_PasskeyMismatch"));
				return false;
			}

			if (newPassword?.Length != PasskeyLength || confirmPassword?.Length != PasskeyLength)
			{
				Popup.ShowMessageAsync(_localization.GetString("Error_NewPassKeyLength"));
				return false;
			}

			if (newPassword == oldPassword)
			{
				Popup.ShowMessageAsync(_localization.GetString("Error_SamePasskey"));
				return false;
			}

			return true;
		}
		
		private async void DispatchSuccess()
		{
			await Popup.HideProgressAsync();
			Callback?.OnChangePasswordSuccess();
		}
		
		private async void DispatchFail(string error)
		{
			await Popup.HideProgressAsync();
			Callback?.OnChangePasswordFail(error);
		}

		public new class Parameter : Sensors.Contracts.Jobs.ChangePassword.Parameter
		{
		}
		
		public interface ICallback
		{
			void OnChangePasswordSuccess();
			void OnChangePasswordFail(string message);
		}
	}
}
