/*
 * Spare-parts information page that creates its view model through the base page and forwards each
 * text change from its input to the view model's command.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SparePartsInformationPage : PageBase, ISparePartsInformationPage
    {
		/// <summary>
		/// Construtor
		/// </summary>
        public SparePartsInformationPage() : base(typeof(SparePartsInformationViewModel), true)
        {
            // Loads the controls laid out in the page's compiled XAML.
            InitializeComponent();
        }

        #region Command

        /// <summary>
        /// Executa quando o Text da barra de pesquisa é alterado
        /// </summary>
        private void OnInputTextChanged(object sender, TextChangedEventArgs e)
        {
            // Passes only the new text value, and finds the command by a string key that must
            // match the name the view model uses.
            this.ViewModel.Commands["OnInputTextChanged"].Execute(e.NewTextValue);
        }

        #endregion
    }
}
