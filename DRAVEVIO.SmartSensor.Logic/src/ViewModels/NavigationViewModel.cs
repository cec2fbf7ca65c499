/*
 * Backs the navigation menu. It shows the signed-in user's name and organization, gates the
 * product-information entry, and turns each menu command into a page navigation, a browser launch,
 * a configuration refresh or a logout. User details are read from SessionStore in the constructor
 * and again on every session change. The configuration refresh passes this instance to
 * GetConfigDataUseCase as its callback, so the outcome arrives in OnGetConfigSuccess or
 * OnGetConfigFail. Commands that need the network check connectivity first and show a localized
 * error message when it is missing.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The view model of navigation view.
    /// </summary>
    public class NavigationViewModel : PageBaseViewModel, GetConfigDataUseCase.ICallback
    {
        private readonly PackageDropRepository _packageDropRepo;
        private readonly GetConfigDataUseCase _getConfigDataUseCase;
        public NavigationViewModel()
        {
            _packageDropRepo = new PackageDropRepository();
            _getConfigDataUseCase = new GetConfigDataUseCase(ApiInvoker, SessionStore, LocalStorage, Localization);            
            
           
            Commands["AddNewMotor"] = new Command(CmdAddNewMotor);
            Commands["RefreshConfiguration"] = new Command(CmdRefreshConfiguration);

            Commands["GoAboutPage"] = new Command(CmdGoAboutPage);
            Commands["GoTutorial"] = new Command(CmdTutorialPage);
            Commands["GoSettings"] = new Command(CmdSettingsPage);
            Commands["GoHelp"] = new Command(CmdHelpPage);
            Commands["GoFaq"] = new Command(CmdFAQPage);
            Commands["GoJoinOrganizationPage"] = new Command(CmdGoJoinOrganizationPage);
            Commands["Logout"] = new Command(CmdLogout);
            Commands["ActivateSensor"] = new Command(CmdGoActivateSensorPage);
            Commands["GoPlantLocation"] = new Command(CmdGoPlantLocation);
            Commands["QueryProductInfo"] = new Command(CmdQueryProductInfo);
            
            InitUserInfos();

            // Re-reads user details on every session change; this class never unsubscribes the
            // handler.
            SessionStore.OnSessionChanged += (s) =>
            {
                InitUserInfos();
            };
        }

        /// <summary>
        /// Init user information.
        /// </summary>
        private async void InitUserInfos()
        {
            // With no session, the properties keep whatever values they last had.
            if (SessionStore.AuthSession != null)
            {
                // One non-empty name part is enough. FirstName "Ana" with an empty LastName gives
                // "Ana " with a trailing space, and the e-mail address is used only when both
                // parts are empty.
                var haveUserName = !string.IsNullOrEmpty(SessionStore.AuthSession.FirstName) || !string.IsNullOrEmpty(SessionStore.AuthSession.LastName);

                UserFullName = haveUserName
                    ? SessionStore.AuthSession.FirstName + " " + SessionStore.AuthSession.LastName 
                    : SessionStore.EmailAddress;

                // A private organization is shown as an empty name.
                OrganizationName = SessionStore.AuthSession.IsPrivateOrganization ? string.Empty : SessionStore.AuthSession.OrganizationName;

                // The && short-circuits, so the repository's configuration flag is read only for
                // managed users. Both conditions must hold for the query entry to be enabled.
                IsQueryProductInformationEnabled = SessionStore.AuthSession.IsManagedUser &&
                    (await _packageDropRepo.IsAppConfigurationEnabled(AppConfigKey.EnableQueryProductInformation));
            }
        }

        /// <summary>
        /// Add new sensor.
        /// </summary>
        private async void CmdAddNewMotor()
        {
           await Navigation.GoPageAsync<ISensorScanPage>();
        }

        /// <summary>
        /// Refresh the configuration.
        /// </summary>
        private async void CmdRefreshConfiguration()
        {
            // The menu is closed before the progress overlay appears, and the overlay is hidden
            // only after the use case's task completes. The success or failure message comes
            // through the ICallback methods below.
            Navigation.HideNavigationMenu();
            await Popup.ShowProgressAsync();          
            await _getConfigDataUseCase.ExecuteAsync(null, this);
            await Popup.HideProgressAsync();                    
        }       

        /// <summary>
        /// About page.
        /// </summary>
        private async void CmdGoAboutPage()
        {
            await Navigation.GoPageAsync<IAboutPage>();
        }

        /// <summary>
        /// Tutorial page.
        /// </summary>
        private async void CmdTutorialPage()
        {
            await Navigation.GoPageAsync<ITutorialPage>();
        }

        /// <summary>
        /// Help page.
        /// </summary>
        private async void CmdHelpPage()
        {
            await Navigation.GoPageAsync<IHelpPage>();          
        }

        /// <summary>
        /// FAQ page.
        /// </summary>
        private void CmdFAQPage()
        {
            // Unlike the page commands, this opens the FAQ in an external browser through the
            // platform browser service, so it closes the menu explicitly first.
            Navigation.HideNavigationMenu();
            var browserService = DependencyService.Get<IBrowserService>();
            browserService.OpenUri("http://sensor-help.example/faq");
        }

        /// <summary>
        /// Settings page.
        /// </summary>
        private async void CmdSettingsPage()
        {
            await Navigation.GoPageAsync<ISettingsPage>();            
        }
        
        private async void CmdGoJoinOrganizationPage()
        {
            await Navigation.GoPageAsync<IJoinOrganizationPage>(true);
        }

        private async void CmdGoActivateSensorPage()
        {
            await Navigation.GoPageAsync<IActivateSensorPage>();
        }

        private async void CmdGoPlantLocation()
        {
            // The plant map loads plant and asset lists from the API, so without a network the
            // user gets only the no-internet message.
            if (Connectivity.IsNetworkAvailable())
            {
                await Navigation.GoPageAsync<IPlantLocationPage>();
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Error_NoInternet"));
            }
        }

        private async void CmdQueryProductInfo()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                await Popup.ShowProgressAsync();
                // Scanning needs the camera permission. If it is refused, no scan page opens and
                // only the progress overlay is hidden.
                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    // Manual code entry is disabled, so the serial number comes only from a
                    // scanned QR code. The serial extracted from it becomes the navigation data
                    // that ProductInfoViewModel reads.
                    var parameter = new BarcodeScanParameters
                    {
                        IsEnterQRCodeEnabled = false,
                        Title = Localization.GetString("MenuItem_QueryProductInfo"),
                        ScanEndAction = async qrCode =>
                        {
                            await Navigation.GoPageAsync<IProductInfoPage>(AssetUtils.GetAssetSerialNoFromQr(qrCode));
                        }
                    };

                    await Navigation.GoPageAsync<IBarcodeScanPage>(parameter);
                }
                // Reached both after the scan page has been pushed and when the permission was
                // refused, so the overlay is cleared in both cases.
                await Popup.HideProgressAsync();
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Error_NoInternet"));
            }
        }

        private async void CmdLogout()
        {
            Navigation.HideNavigationMenu();
            // Only a DialogResult.Ok answer clears the session, and the login page is then set as
            // the navigation root.
            await Popup.ShowMessageAsync(Localization.GetString("Text_LogoutTitle"), Localization.GetString("Text_LogoutMessage"), Localization.GetString("Button_No"), Localization.GetString("Button_Yes"), async (result) =>
            {
                if (result == DialogResult.Ok)
                {
                    SessionStore.ClearSession();
                    await Navigation.GoPageAsRootAsync<ILoginPage>();
                }
            });
        }
        #region GetConfigDataUseCase.ICallback

        public async void OnGetConfigSuccess()
        {
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_RefreshConfigurationSuccess"));
        }

        public async void OnGetConfigFail(ApiError error)
        {
            await Popup.ShowMessageAsync(error.Message, true);            
        }

        #endregion

        /// <summary>
        /// Gets and sets the user full name.
        /// </summary>
        public string UserFullName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets and sets the organization name.
        /// </summary>
        public string OrganizationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// True only for managed users whose local app configuration enables product-information
        /// queries; it is set in InitUserInfos.
        /// </summary>
        public bool IsQueryProductInformationEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

    }
}
