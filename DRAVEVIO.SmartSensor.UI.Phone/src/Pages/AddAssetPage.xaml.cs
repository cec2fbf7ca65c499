/*
 * Code-behind for a XAML page that passes the AddAssetViewModel type and true to the PageBase
 * constructor, then loads its compiled markup.
 */
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAssetPage : PageBase, Logic.Contracts.Views.IAddAssetPage
    {
        public AddAssetPage() : base(typeof(AddAssetViewModel), true) {
            InitializeComponent();
        }
    }
}
