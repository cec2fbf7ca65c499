/*
 * Gathers device, OS, backend and app version details once, in the constructor, into bindable text
 * for the about page, and adds a command that opens the user agreement popup. The version text is
 * built locally first so it is assigned only once.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AboutViewModel : PageBaseViewModel
    {
        public AboutViewModel()
        {
            PhoneType = DeviceParameterUtils.GetPhoneType();
            OSVersion = DeviceParameterUtils.GetOsVersion();
            // The backend address comes from static configuration, not from the stored hosting
            // location read below.
            BackendURL = Configuration.ApiUrl;

            string versionNumber = DeviceParameterUtils.GetAppVersion();
            // Reads the stored hosting location; China hosting adds a localized suffix to the
            // version text, e.g. "2.1" becomes "2.1 " plus that text.
            HostingLocation hostingLocation = LocalStorage.GetData<HostingLocation>("HostingLocation");
            if (hostingLocation == HostingLocation.China)
            {
                versionNumber = versionNumber + " " + Localization.GetString("Text_ChinaHosting");
            }

            VersionNumber = versionNumber;
            // The command parameter is accepted and ignored; it always shows the localized user
            // agreement.
            Commands["ViewLicenseAgreement"] = new Command<object>(CmdViewLicenseAgreement);
        }

        /// <summary>
        /// These four properties are stored through the base class's Get and Set rather than
        /// backing fields, and this class sets them only in the constructor.
        /// </summary>
        public string VersionNumber
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string PhoneType
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string OSVersion
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string BackendURL
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        private async void CmdViewLicenseAgreement(object obj)
        {
            // The agreement text is fetched from localization each time the command runs.
            await Popup.ShowUserAgreementAsync(Localization.GetUserAgreementText(), null);
        }
    }
}
