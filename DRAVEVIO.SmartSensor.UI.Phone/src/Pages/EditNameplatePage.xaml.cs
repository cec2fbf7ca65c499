/*
 * Code-behind for the nameplate editing page; it passes the EditNameplatePageViewModel type and
 * true to PageBase, builds the XAML, then keeps the summary list from holding a selection.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditNameplatePage : PageBase, IEditNameplatePage
    {
        public EditNameplatePage()
            : base(typeof(DRAVEVIO.SmartSensor.Logic.ViewModels.EditNameplatePageViewModel), true)
        {
            // Creates the XAML elements, so nameplateSummaryList is null before this call.
            InitializeComponent();

            this.nameplateSummaryList.ItemSelected += (sender, e) =>
            {
                // Clearing the selection raises ItemSelected again with both values null, which
                // fails this test and ends the chain instead of looping.
                if ((this.nameplateSummaryList.SelectedItem != null) || (e.SelectedItem != null))
                    ((ListView)sender).SelectedItem = null;
            };
        }
    }
}
