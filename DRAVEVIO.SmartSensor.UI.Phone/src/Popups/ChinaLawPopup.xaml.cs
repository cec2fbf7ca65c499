/*
 * Shows a yes/no choice that can only be built through Create. When OK is tapped it closes and
 * passes the user's answer to the supplied callback.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChinaLawPopup
    {
        private readonly DialogClosedEventHandler _closedCallback;

        private ChinaLawPopup(DialogClosedEventHandler closedCallback)
        {
            InitializeComponent();

            _closedCallback = closedCallback;
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so OK is the only way out.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void OnOkTapped(object sender, EventArgs e)
        {
            Close();
            // IsSelected is nullable, and an unset value counts as unselected, so the result is No
            // unless yesRadio is selected.
            var dialogResult = yesRadio.IsSelected.GetValueOrDefault() ? DialogResult.Yes : DialogResult.No;
            _closedCallback?.Invoke(dialogResult);
        }

        public static ChinaLawPopup Create(DialogClosedEventHandler closedCallback)
        {
            var popup = new ChinaLawPopup(closedCallback);
            return popup;
        }
    }
}
