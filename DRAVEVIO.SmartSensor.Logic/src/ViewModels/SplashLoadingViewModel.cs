/*
 * Runs the first-launch sequence as a chain of steps: user agreement, language choice, China
 * jurisdiction choice, then an app version check, and finally session verification. Each step
 * calls the next once its stored flag is already set or its popup is answered. LocalStorage flags
 * record finished steps, so later launches skip them. The hosting location from the jurisdiction
 * step configures the app and crash analytics before the version check calls the API. Verification
 * reports back through the VerifySessionUseCase.ICallback methods, which pick the
 * join-organization or asset list page as the new root.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SplashLoadingViewModel : PageBaseViewModel, VerifySessionUseCase.ICallback
    {
        /// <summary>
        /// Optional navigation data. Only the notification flag is read, and it is forwarded to the
        /// asset list.
        /// </summary>
        public class Parameters
        {
            public bool IsLaunchedByNotification { get; set; }
        }

        private readonly VerifySessionUseCase _verifySessionUseCase;
        private readonly ICrashAnalytics _crashAnalytics;

        private Parameters _parameters;

        public SplashLoadingViewModel()
        {
            // This page must open without a session, because verifying the session is the last
            // step of its own flow.
            IsAuthenticationRequired = false;
            _verifySessionUseCase = new VerifySessionUseCase(ApiInvoker, SessionStore, LocalStorage);
            _crashAnalytics = DependencyService.Get<ICrashAnalytics>();
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameters = navigationData as Parameters;

            // Written only when empty, so the key keeps the version from the first launch that
            // stored it.
            if (String.IsNullOrEmpty(LocalStorage.GetData<string>("AppVersion")))
            {
                LocalStorage.PutData("AppVersion", DeviceParameterUtils.GetAppVersion());
            }
            ShowUserAgreementPopup();
        }

        private async void ShowUserAgreementPopup()
        {
            if (!LocalStorage.GetData<bool>("AcceptUserAgreement"))
            {
                await Popup.ShowUserAgreementAsync(Localization.GetUserAgreementText(),
                    (result) =>
                    {
                        // The flag is stored whatever the popup result is, and the language step
                        // follows.
                        LocalStorage.PutData("AcceptUserAgreement", true);
                        ShowLanguageSelector();
                    });
            }
            else
            {
                ShowLanguageSelector();
            }
        }

        private async void ShowLanguageSelector()
        {
            if (LocalStorage.GetData<string>("PreferredLanguage") == null)
            {
                var supportedLangItems = Configuration.SupportedLanguagesTitles.Select<string, IMenuItemModel>(p => new MenuItemModel(p, -1, MenuItemType.Item)).ToList();
                await Popup.ShowLanguageSelectorPopupAsync(supportedLangItems, (selectedLanguage) =>
                {
                    LocalStorage.PutData("SaveLanguageSelection", true);
                    // The chosen title maps to the code at the same index of SupportedLanguages.
                    // That code, not the title, is stored and applied.
                    var index = Array.IndexOf(Configuration.SupportedLanguagesTitles, selectedLanguage);
                    var selectedLangCultural = Configuration.SupportedLanguages[index];

                    LocalStorage.PutData("PreferredLanguage", selectedLangCultural);
                    Localization.ChangeLanguage(selectedLangCultural);

                    ShowChinaLawPopup();
                });
            }
            else
            {
                ShowChinaLawPopup();
            }
        }

        private async void ShowChinaLawPopup()
        {
            if (!LocalStorage.GetData<bool>("UserSawChinaLaw"))
            {
                await Popup.ShowChinaLawPopupAsync(
                    (result) =>
                    {
                        // Any result other than Yes is treated as choosing outside China.
                        var chinaSelected = result == DialogResult.Yes;
                        ShowChinaConfirmPopup(chinaSelected);
                    });
            }
            else
            {
                ChinaLawPassed();
            }
        }

        /// <summary>
        /// Choosing China requires confirmation. Ok saves China, and any other result reopens the
        /// jurisdiction popup, since UserSawChinaLaw is still unset. Choosing elsewhere saves
        /// Global at once.
        /// </summary>
        private void ShowChinaConfirmPopup(bool chinaSelected)
        {
            if (chinaSelected)
            {
                Popup.ShowMessageAsync(Localization.GetString("Text_Confirm"), Localization.GetString("Text_ConfirmChinaJurisdiction"),
                    Localization.GetString("Button_No"), Localization.GetString("Button_Yes"),
                    (result) =>
                    {
                        var yesSelected = result == DialogResult.Ok;
                        if (yesSelected)
                        {
                            SaveHostingLocation(HostingLocation.China);
                            ChinaLawPassed();
                            return;
                        }
                        ShowChinaLawPopup();
                    });
            }
            else
            {
                SaveHostingLocation(HostingLocation.Global);
                ChinaLawPassed();
            }
        }

        private void SaveHostingLocation(HostingLocation location)
        {
            LocalStorage.PutData("HostingLocation", location);
            // UserSawChinaLaw is set only together with a location, so the jurisdiction popup
            // returns on each launch until one is saved.
            LocalStorage.PutData("UserSawChinaLaw", true);
        }

        private void ChinaLawPassed()
        {
            // Read back from storage rather than passed in, so the skip path in ShowChinaLawPopup
            // reuses the location saved on an earlier launch.
            var location = LocalStorage.GetData<HostingLocation>("HostingLocation");
            Configuration.SetHostingLocation(location);
            _crashAnalytics.Initialize(location);
            CheckNewVersionAvailable();
        }

        private async void CheckNewVersionAvailable()
        {
            var osType = DeviceParameterUtils.GetOsType();
            var version = DeviceParameterUtils.GetAppVersionName();

            // A failed version check does not stop startup; it goes straight to session
            // verification.
            await ApiInvoker.InvokeAsync(DeviceApi.GetLatestAppVersion(osType, version)
                .OnSucces((response) =>
                {
                    ShowNewVersionPopup(response);
                })
                .OnFailure((ApiError error) =>
                {
                    VerifySession();
                }));
        }

        private async void ShowNewVersionPopup(DataModels.Responses.ApplicationUpdateResponse appUpdate)
        {
            if (appUpdate?.HasUpdate ?? false)
            {
                // The button reads Update only when a download URL exists. Otherwise it is a plain
                // OK that just continues.
                var okBtn = String.IsNullOrEmpty(appUpdate?.ApplicationUrl) ? Localization.GetString("Button_OK") : Localization.GetString("Button_Update");
                await Popup.ShowMessageAsync(Localization.GetString("Title_NewAppVersion"), Localization.GetString("Text_NewAppVersion"),
                    Localization.GetString("Button_Skip"), okBtn, async (dialogResult) =>
                    {
                        if (dialogResult == DialogResult.Ok)
                        {
                            if (!String.IsNullOrEmpty(appUpdate?.ApplicationUrl))
                            {
                                Device.OpenUri(new Uri(appUpdate.ApplicationUrl));
                                // After the link is opened, the flow waits three seconds before
                                // verifying the session.
                                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(3));
                            }
                        }
                        VerifySession();
                    });
            }
            else
            {
                VerifySession();
            }
        }

        private async void VerifySession()
        {
            // Until the tutorial has been seen, verification is skipped and the tutorial becomes
            // the root page.
            if (LocalStorage.GetData<bool>("UserSawTutorial"))
            {
                await _verifySessionUseCase.ExecuteAsync(null, this);
            }
            else
            {
                await Navigation.GoPageAsRootAsync<ITutorialPage>();
            }

        }

        public async void OnSessionAvailable()
        {
            // A session without an organization name goes to the join-organization page, passing
            // the string "False" as its data.
            if (String.IsNullOrEmpty(SessionStore.AuthSession.OrganizationName))
            {
                await Navigation.GoPageAsRootAsync<IJoinOrganizationPage>(bool.FalseString);
            }
            else
            {
                var assetListParam = new AssetListViewModel.Parameters { IsLaunchedByNotification = _parameters?.IsLaunchedByNotification ?? false };
                await Navigation.GoPageAsRootAsync<IAssetListPage>(assetListParam);
                // Set only on the asset list path, not when the user is sent to join an
                // organization.
                AppLogic.Current.IsSplashHandedOver = true;
            }
        }

        /// <summary>
        /// A failed verification still counts as a valid session when a token is stored. Only a
        /// missing or empty token leads to OnSessionInvalid.
        /// </summary>
        public void OnSessionVerificationFail(ApiError error)
        {
            if (String.IsNullOrEmpty(SessionStore.AuthSession?.AuthToken))
            {
                OnSessionInvalid();
            }
            else
            {
                OnSessionAvailable();
            }
        }
    }
}
