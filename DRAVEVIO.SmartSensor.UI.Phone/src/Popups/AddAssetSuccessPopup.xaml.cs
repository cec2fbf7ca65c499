/*
 * Reports which of two buttons closed a popup to an optional callback that Create subscribes. Each
 * button handler stores a DialogResult and closes the popup, and OnDisappearing then passes that
 * stored value to OnPopupClosed subscribers.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAssetSuccessPopup : PopupBase
    {
        /// <summary>
        /// If the popup disappears without either button being tapped, this keeps its default
        /// DialogResult value and that is what gets reported.
        /// </summary>
        private DialogResult result;

        public event DialogClosedEventHandler OnPopupClosed;

        public AddAssetSuccessPopup()
        {
            InitializeComponent();
        }

        public static AddAssetSuccessPopup Create(DialogClosedEventHandler closedCallback = null)
        {
            var addAssetSuccessPopup = new AddAssetSuccessPopup();

            if (closedCallback != null)
            {
                addAssetSuccessPopup.OnPopupClosed += closedCallback;
            }

            return addAssetSuccessPopup;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            OnPopupClosed?.Invoke(result);
        }

        private void OnTransferButtonTapped(object sender, EventArgs e)
        {
            // This is set before Close so that OnDisappearing reports Yes rather than the default
            // value.
            result = DialogResult.Yes;
            Close();
        }

        private void OnDoneButtonTapped(object sender, EventArgs e)
        {
            result = DialogResult.No;
            Close();
        }
    }
}
