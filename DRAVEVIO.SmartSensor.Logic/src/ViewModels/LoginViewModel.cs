/*
 * Drives sign-in as a chain of use-case callbacks. Login registers the device, then logs in with
 * the entered credentials, then pushes pending language and measurement-unit settings, then
 * fetches configuration data. When configuration loads, it registers notifications and opens
 * either the organization-join page or the asset list as root. The progress indicator shown by
 * Login stays up through the chain and is hidden in every failure callback and on final success.
 * Failures in the settings and configuration steps clear AuthSession.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class LoginViewModel : PageBaseViewModel, RegisterDeviceUseCase.ICallback, LoginUseCase.ICallback, GetConfigDataUseCase.ICallback, MeasurementUnitStandardUseCase.ICallback
    {
        private readonly LoginUseCase _loginUseCase;
        private readonly RegisterDeviceUseCase _registerDeviceUseCase;
        private readonly GetConfigDataUseCase _getConfigDataUseCase;
        private readonly MeasurementUnitStandardUseCase _measurementUnitStandardUseCase;

        public LoginViewModel()
        {
            IsAuthenticationRequired = false;

            _loginUseCase = new LoginUseCase(ApiInvoker, SessionStore);
            _registerDeviceUseCase = new RegisterDeviceUseCase(ApiInvoker, LocalStorage, DeviceParameters);
            _getConfigDataUseCase = new GetConfigDataUseCase(ApiInvoker, SessionStore, LocalStorage, Localization);
            _measurementUnitStandardUseCase = new MeasurementUnitStandardUseCase(ApiInvoker, LocalStorage);

            Commands["Login"] = new Command(CmdLogin);
            Commands["ForgotPassword"] = new Command(CmdForgotPassword);
            Commands["SignUp"] = new Command(CmdSignUp);
            Commands["GiveFeedback"] = new Command(CmdGiveFeedback);
            // Prefills the user name from the stored email address.
            Username = SessionStore.EmailAddress;
            ApplicationName = DeviceParameterUtils.GetAppStoreName() + " " + DeviceParameterUtils.GetAppVersion();
        }

        public string Username
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Password
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ApplicationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Notifications are unregistered whenever the login page is created and registered
            // again only after configuration loads on a later sign-in.
            NotificationUtils.Unregister();
        }

        private async void CmdGiveFeedback()
        {
            await Popup.ShowProgressAsync();

            IEmailService emailService = DependencyService.Get<IEmailService>();
            // The zipped log file path becomes the mail attachment; the progress indicator covers
            // building it.
            string zippedLogfilePath = await Logger.GetProtectedZippedLogFilePathAsync();
            string text = Localization.GetString("Title_FeedbackLogin");
            string subject = Localization.GetString("Text_FeedbackLogin");

            emailService.SendEmail(new string[] { "support@vendor.example" }, text, subject, zippedLogfilePath);

            await Popup.HideProgressAsync();
        }

        private async void CmdLogin()
        {
            await Popup.ShowProgressAsync();
            // Device registration runs first and the login itself continues in OnRegisterSuccess,
            // so the progress indicator stays shown between the steps.
            await _registerDeviceUseCase.ExecuteAsync(null, this);
        }

        private void CmdForgotPassword()
        {
            IBrowserService browserService = DependencyService.Get<IBrowserService>();
            // Opens the password-reset page in the device browser through the platform browser
            // service.
            browserService.OpenUri("https://www.vendor.example/User/RequestForgotPassword.aspx?culture=en-US");
        }

        private void CmdSignUp()
        {
            IBrowserService browserService = DependencyService.Get<IBrowserService>();
            browserService.OpenUri("https://www.vendor.example/User/RegistrationPage.aspx?culture=en-US");
        }

        public async void OnLoginSuccess()
        {
            // Language is saved before the measurement standard; the second step is what leads on
            // to configuration loading.
            await SaveLanguageSelectionAsync();
            await SaveMeasurementStandardAsync();
        }

        public async void OnLoginFail(ApiError error)
        {
            await Popup.HideProgressAsync();

            // A missing connection gets a localized message instead of the server-supplied error
            // text.
            if (error.ErrorCode == ApiErrorCode.NoInternet)
            {
                await Popup.ShowMessageAsync(Localization.GetString("Error_NoInternet"));
            }
            else
            {
                await Popup.ShowMessageAsync(error.Message);
            }
        }

        public async void OnRegisterSuccess()
        {
            // Credentials are read from the bound fields only now, after registration succeeded.
            LoginData loginData = new LoginData(Username, Password);
            await _loginUseCase.ExecuteAsync(loginData, this);
        }

        public async void OnRegisterFail(ApiError error)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(error.Message);
        }

        private async Task SaveLanguageSelectionAsync()
        {
            // Runs only when a language choice is pending; the flag is cleared only in the success
            // handler of the profile update, so after a failed update it stays set and the next
            // login tries again.
            if (LocalStorage.GetData<bool>("SaveLanguageSelection"))
            {
                UserProfileEditRequest request = new UserProfileEditRequest
                {
                    SelectedLanguageCode = LocalStorage.GetData<string>("PreferredLanguage")
                };

                await ApiInvoker.InvokeAsync(UserProfileApi.UpdateUserProfile(request).OnSucces(r =>
                {
                    LocalStorage.PutData("SaveLanguageSelection", false);
                }));
            }
        }

        private async Task SaveMeasurementStandardAsync()
        {
            // With pending tutorial settings, the stored standard is sent through the use case
            // with this view model as callback; otherwise the success path runs directly, clearing
            // the flag and loading configuration.
            if (LocalStorage.GetData<bool>("SaveTutorialSettings"))
            {
                MeasurementUnitStandard measurementUnitStandard = LocalStorage.GetData<MeasurementUnitStandard>("MeasurementUnitStandard");
                await _measurementUnitStandardUseCase.ExecuteAsync(measurementUnitStandard, this);
            }
            else
            {
                OnSaveUserProfileSuccess();
            }
        }

        public async void OnSaveUserProfileSuccess()
        {
            // Clearing the flag here also covers the direct call when nothing was pending.
            LocalStorage.PutData("SaveTutorialSettings", false);
            await _getConfigDataUseCase.ExecuteAsync(null, this);
        }

        public async void OnSaveUserProfileFail(ApiError error)
        {
            // The session from the successful login is discarded, so a failed settings step leaves
            // the user signed out.
            SessionStore.AuthSession = null;
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(error.Message);
        }

        public async void OnGetConfigSuccess()
        {
            // Notifications are registered only once configuration is available.
            NotificationUtils.Register();
            await Popup.HideProgressAsync();

            // An empty organization name sends the user to the join page as root, passing the
            // string form of false; otherwise the asset list becomes root.
            if (string.IsNullOrEmpty(SessionStore.AuthSession.OrganizationName))
            {
                var parameter = bool.FalseString;
                await Navigation.GoPageAsRootAsync<IJoinOrganizationPage>(parameter);
            }
            else
            {
                await Navigation.GoPageAsRootAsync<IAssetListPage>();
            }
        }

        public async void OnGetConfigFail(ApiError error)
        {
            // Like a failed settings save, a configuration failure clears the session.
            SessionStore.AuthSession = null;
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(error.Message);
        }
    }
}
