/*
 * Runs the sensor authentication job through the shared SDK base use case and turns its outcome
 * into the caller's success or failure callback. Execution simply starts the base job. The
 * overrides hook into base events: an unsupported asset type counts as a failure, a generated AID
 * is forwarded after base handling, and an authentication error either goes to the base handling
 * or cancels the job, depending on ShowEnterPasskeyIfFails.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.Parameter;
using SdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
	public class AuthenticationUseCase : SdkBaseUseCase<SdkJob.ISdkJob, AuthenticationUseCase.Parameter, AuthenticationUseCase.ICallback>,
		SdkJob.ICallback,
		ISdkJobCallback
	{
		public AuthenticationUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
		{
		}

		protected override async Task ExecuteUseCaseAsync()
		{
			await ExecuteSdkJobAsync();
		}

		protected override void OnNotSupportedForAssetType()
		{
			Callback?.OnAuthenticationFail();
		}

		/// <summary>
		/// ChangePasswordUseCase sets ShowEnterPasskeyIfFails to false, so a wrong old passkey
		/// cancels the job here and the base handling is skipped.
		/// </summary>
		protected override void OnAuthError()
		{
			if (Parameters.ShowEnterPasskeyIfFails)
			{
				base.OnAuthError();
			}
			else
			{
				SdkJob.CancelAsync();
			}
		}

		protected override void OnAidGenerated(string aid)
		{
			// The base handling runs first, then the caller hears of the AID.
			base.OnAidGenerated(aid);
			Callback?.OnAidGenerated(aid);
		}

		/// <summary>
		/// The message is dropped; the caller's callback carries only success or failure.
		/// </summary>
		public void OnJobEnd(bool isSuccessful, string message)
		{
			if (isSuccessful)
			{
				Callback?.OnAuthenticationSuccess();
			}
			else
			{
				Callback?.OnAuthenticationFail();
			}
		}
		
		public class Parameter : Sensors.Contracts.Jobs.Authenticate.Parameter
		{
			/// <summary>
			/// Used to control if the enter passkey popup should be showm or not in case authentication filed.
			/// True -> Show, False -> Don't show
			/// </summary>
			public bool ShowEnterPasskeyIfFails { get; set; } = true;
		}

		public interface ICallback
		{
			void OnAuthenticationSuccess();
			void OnAuthenticationFail();
			void OnAidGenerated(string aid);
		}
	}
}
