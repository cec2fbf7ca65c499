namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
    using DRAVEVIO.SmartSensor.Logic.ViewModels;
    using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Page for Settings
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : PageBase, ISettingsPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsPage" /> class.
        /// </summary>
        public SettingsPage()
            : base(typeof(SettingsViewModel), true)
        {
            // Builds the controls declared in SettingsPage.xaml, the language dropdown and the
            // measurement unit template; it runs after the base constructor has received the view
            // model type.
            InitializeComponent();
        }
    }
}
