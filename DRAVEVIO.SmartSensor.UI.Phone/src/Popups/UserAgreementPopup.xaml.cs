/*
 * Displays caller-supplied HTML in a web view and reports agreement through an optional callback.
 * Create builds the popup and loads the HTML. The back button cannot dismiss it. Tapping agree
 * closes it and always reports Yes.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAgreementPopup
    {
        private readonly DialogClosedEventHandler _closedCallback;

        public UserAgreementPopup(DialogClosedEventHandler closedCallback)
        {
            InitializeComponent();

            _closedCallback = closedCallback;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void OnAgreeTapped(object sender, EventArgs e)
        {
            Close();

            // The call is null-conditional because Create defaults the callback to null.
            _closedCallback?.Invoke(DialogResult.Yes);
        }

        public event Action OnPopupClosed;

        public static UserAgreementPopup Create(string htmlText, DialogClosedEventHandler closedCallback = null)
        {
            var popup = new UserAgreementPopup(closedCallback);

            popup.UpdateComponents(htmlText);

            return popup;
        }


        private void UpdateComponents(string htmlText)
        {
            // The string is rendered as HTML markup, not loaded as a URL.
            agreementWebview.Source = new HtmlWebViewSource { Html = htmlText };
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button.
            return true;
        }
    }
}
