/*
 * Code-behind for a navigation menu page that uses NavigationViewModel and shows a settings suffix
 * only when the stored preferred language is not "en".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;


namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationMenu : PageBase
    {
        readonly ILocalStorage _localStorage = DependencyService.Get<ILocalStorage>();

        public NavigationMenu()
            : base(viewModelType: typeof(NavigationViewModel), hasSystemPadding: true)
        {
            // This must run first because it creates the XAML-named settingsSuffix used below.
            InitializeComponent();
            // This is read once at construction, so a later change appears only on a newly created
            // menu.
            var preferredLanguage = _localStorage.GetData<string>("PreferredLanguage");
            settingsSuffix.IsVisible = preferredLanguage != "en" ?  true: false;
        }
    }
}
