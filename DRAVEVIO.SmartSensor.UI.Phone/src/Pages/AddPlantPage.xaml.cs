/*
 * Code-behind for a XAML page that passes the AddPlantViewModel type and true to the PageBase
 * constructor, then loads its compiled markup.
 */
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPlantPage : PageBase, Logic.Contracts.Views.IAddPlantPage
    {
        public AddPlantPage() : base(typeof(AddPlantViewModel), true) {
            InitializeComponent();
        }
    }
}
