/*
 * Builds a modal dialog through the static Create factory, since the constructor is private:
 * Create fills the title, description and both button labels and can subscribe a closed callback.
 * Null or empty texts hide their label instead of showing it. Button handlers store a DialogResult
 * and call Close, and OnDisappearing passes the stored result to OnPopupClosed subscribers.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogPopup : PopupBase
    {
        private DialogResult result;

        private DialogPopup()
        {
            InitializeComponent();
            // The result stays None unless a button handler sets it, so a dialog that disappears
            // any other way reports None.
            result = DialogResult.None;
        }

        public void SetTitleText (string value)
        {
            SetText(title, value);
        }

        public void SetDescriptionText (string value)
        {
            SetText(description, value);
        }

        public void SetLeftButtonText(string value)
        {
            // Null passes through the conditional call unchanged, so SetText then hides this
            // label.
            SetText(cancel, value?.ToUpperInvariant());
        }

        public void SetRightButtonText(string value)
        {
            SetText(ok, value?.ToUpperInvariant());
        }

        private void SetText (Label label, string value)
        {
            // Once hidden, a label is not made visible again by a later non-empty value.
            if (string.IsNullOrEmpty(value))
            {
                label.IsVisible = false;
                return;
            }

            label.Text = value;
        }

        /// <summary>
        /// With the defaults the right button reads "OK" and the left one is hidden, because
        /// cancelText is null.
        /// </summary>
        public static DialogPopup Create(string message, string title = null,
            string cancelText = null, string confirmText = "Ok", DialogClosedEventHandler closedCallback = null)
        {
            var dialog = new DialogPopup();
            dialog.SetTitleText(title);
            dialog.SetDescriptionText(message);
            dialog.SetLeftButtonText(cancelText);
            dialog.SetRightButtonText(confirmText);

            if (closedCallback != null)
            {
                dialog.OnPopupClosed += closedCallback;
            }

            return dialog;
        }

        public event DialogClosedEventHandler OnPopupClosed;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            OnPopupClosed?.Invoke(result);
        }

        private void CancelButtonClicked(object sender, EventArgs e)
        {
            // Ignored when no cancelText was given, since the hidden label keeps its initial
            // result.
            if (cancel.IsVisible)
            {
                result = DialogResult.Cancel;
                Close();
            }
        }

        private void ConfirmButtonClicked(object sender, EventArgs e)
        {
            result = DialogResult.Ok;
            Close();
        }

        internal void HideButtons()
        {
            // After this no handler sets result, so closing reports None.
            buttonContainer.IsVisible = false;
        }
    }
}
