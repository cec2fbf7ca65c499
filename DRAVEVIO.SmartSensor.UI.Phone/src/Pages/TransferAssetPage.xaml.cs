/*
 * Code-behind for the asset transfer page, which only builds its XAML content and pairs itself
 * with TransferAssetViewModel by passing that type and a true flag to the PageBase constructor.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Rg.Plugins.Popup.Services;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferAssetPage : PageBase, ITransferAssetPage
    {
        public TransferAssetPage()
            : base(typeof(TransferAssetViewModel), true)
        {
            this.InitializeComponent();
        }
    }
}
