/*
 * Collects a label in a popup and reports it, with how the popup was left, to subscribers once the
 * popup disappears. The result starts as Abort and is changed by the Cancel and Confirm handlers
 * before they close the popup. Create optionally attaches a callback.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddLabelPopup : PopupBase
    {
        public event AddLabelClosedEventHandler OnPopupClosed;

        private DialogResult _result;
        
        public AddLabelPopup()
        {            
            InitializeComponent();
            // Abort stays the result if the popup closes without either button.
            _result = DialogResult.Abort;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Subscribers are told only when the entry holds text, so even a Cancel with an empty
            // entry raises nothing.
            if (!string.IsNullOrEmpty(labelEntry.Text))
            {
                OnPopupClosed?.Invoke(_result, labelEntry.Text);
            }
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            _result = DialogResult.Cancel;
            Close();
        }

        private void OnConfirmButtonClicked(object sender, EventArgs e)
        {
            // Confirm is ignored while the entry is empty, leaving the result unchanged.
            if (!string.IsNullOrEmpty(labelEntry.Text))
            {
                _result = DialogResult.Ok;
                Close();
            }
        }

        private void OnLabelTextChanged(object sender, TextChangedEventArgs e)
        {
            buttonOK.IsEnabled = !string.IsNullOrEmpty(labelEntry.Text);
        }

        public static AddLabelPopup Create(AddLabelClosedEventHandler closedCallback = null)
        {
            var page = new AddLabelPopup();
            if (closedCallback != null)
            {
                page.OnPopupClosed += closedCallback;
            }

            return page;
        }
    }
}
