/*
 * Defines the about page, which passes the AboutViewModel type to PageBase and builds its
 * XAML-compiled layout.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : PageBase, IAboutPage
    {
        public AboutPage()
            : base(typeof (AboutViewModel), true)
        {
            // Without this call the controls declared in XAML are never created.
            InitializeComponent();
        }
    }
}
