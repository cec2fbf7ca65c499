/*
 * Code-behind for a XAML page that passes the ActivateSensorViewModel type and true to the
 * PageBase constructor, then loads its compiled markup.
 */
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateSensorPage : PageBase, Logic.Contracts.Views.IActivateSensorPage
    {
        public ActivateSensorPage() : base(typeof(ActivateSensorViewModel), true) {
            InitializeComponent();
        }
    }
}
