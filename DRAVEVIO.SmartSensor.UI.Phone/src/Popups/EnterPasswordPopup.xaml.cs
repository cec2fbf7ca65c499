/*
 * Shows a popup that collects a four-digit numeric passkey and reports how it was closed. Text
 * typed into the password entry has its non-digits stripped as it changes. OK closes the popup
 * only once the length check passes. When the popup disappears, the stored dialog result and the
 * bindable Password value go to any OnPopupClosed subscribers, which Create can attach up front.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterPasswordPopup
    {
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();
        private static readonly Regex _nonNumericRegex = new Regex(@"[^\d]");

        public static readonly BindableProperty PasswordProperty = BindableProperty.Create(
                nameof(Password),
                typeof(string),
                typeof(ChangePasswordPopup),
                default(string),
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Set by the Cancel and OK handlers just before Close. If the popup closes any other way,
        /// it is reported with its default value.
        /// </summary>
        private DialogResult _result;

        public EnterPasswordPopup()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs on every disappearance, so subscribers are notified on each close, whichever
            // button was used.
            OnPopupClosed?.Invoke(_result, Password);
        }

        private void OnCancelTapped(object sender, EventArgs e)
        {
            _result = DialogResult.Canceled;
            Close();
        }

        private async void OnOkTapped(object sender, EventArgs e)
        {
            // If the check fails, the error message is shown, and the popup stays open with
            // _result unchanged.
            var isValidKey = await ValidatePasskey();
            if (isValidKey)
            {
                _result = DialogResult.Ok;
                Close();
            }
        }

        private void OnPasswordEdit(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // For example "12a4" becomes "124". Assigning Text raises this handler again, but the
            // second pass finds nothing to remove.
            entry.Text = _nonNumericRegex.Replace(entry.Text, "");
        }

        private void OnPasswordUnfocused(object sender, EventArgs e)
        {
            passwordClose.IsVisible = false;
        }

        private void OnPasswordFocused(object sender, EventArgs e)
        {
            passwordClose.IsVisible = true;
        }

        private void OnPassCloseTapped(object sender, EventArgs e)
        {
            password.Unfocus();
            // The field is cleared and then given focus again so typing can continue straight
            // away.
            password.Text = "";
            password.Focus();
        }

        private void OnShowPasswordTapped(object sender, EventArgs e)
        {
            password.IsPassword = !password.IsPassword;
        }

        public string Password
        {
            get
            {
                return GetValue(PasswordProperty) as string;
            }
            set
            {
                SetValue(PasswordProperty, value);
            }
        }

        private async Task<bool> ValidatePasskey()
        {
            // A null Text compares as not equal to 4, so an empty field fails. Together with the
            // digit filter, this accepts exactly four digits.
            if (password.Text?.Length != 4)
            {
                await PopupManager.Current.ShowMessageAsync(_localization.GetString("Error_PassKeyLength"), false, false);
                return false;
            }
            
            return true;
        }

        public event EnterPasswordClosedEventHandler OnPopupClosed;

        public static EnterPasswordPopup Create(EnterPasswordClosedEventHandler closedCallback = null)
        {
            var popup = new EnterPasswordPopup();
            if (closedCallback != null)
            {
                // Subscribing before the popup is returned means the callback sees the close
                // reported from OnDisappearing.
                popup.OnPopupClosed += closedCallback;
            }

            return popup;
        }
    }
}
