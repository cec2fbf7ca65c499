/*
 * Sends user feedback to the server through PostAppLogUseCase, with the app log file attached if
 * the user leaves that on, and reports the result. The Send command shows a progress indicator
 * while the use case runs with this view model as callback. Success shows a self-hiding message
 * and then navigates back; failure shows the error text.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class HelpViewModel : PageBaseViewModel, PostAppLogUseCase.ICallback
    {
        private readonly PostAppLogUseCase _postAppLogUseCase;

        public HelpViewModel()
        {
            _postAppLogUseCase = new PostAppLogUseCase(ApiInvoker, Logger);

            Commands["Send"] = new Command(CmdSend);
            // Log attachment is on by default; the bound property lets the user turn it off.
            AttachLogFile = true;
        }

        private async void CmdSend()
        {
            await Popup.ShowProgressAsync();

            // Feedback is always posted at Info level.
            var parameters = new PostAppLogUseCase.Parameters
            {
                FeedbackMessage = FeedbackMessage,
                LogLevel = LogLevelType.Info,
                AttachLogFile = AttachLogFile
            };
            await _postAppLogUseCase.ExecuteAsync(parameters, this);
            await Popup.HideProgressAsync();
        }

        public async void OnAppLogSuccess()
        {
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Feedback_Success"), OnCloseDialog);
        }

        public async void OnAppLogFail(ApiError error)
        {
            await Popup.ShowMessageAsync(error.Message);
        }

        /// <summary>
        /// Navigates back whatever the dialog result is.
        /// </summary>
        private async void OnCloseDialog(DialogResult dialogResult)
        {
            await Navigation.GoBackAsync();
        }

        public string FeedbackMessage
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool AttachLogFile
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
    }
}
