/*
 * Code-behind for a popup that asks for an old password, a new password and a confirmation,
 * accepting digits only. A caller builds it with a validator delegate and can subscribe a close
 * callback. Save asks the validator about the three entry texts and closes the popup only when it
 * returns true; Cancel closes it at once. Each path first stores a DialogResult in _result, and
 * OnDisappearing passes that result and the OldPassword and NewPassword property values to the
 * callback.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DialogResult = DRAVEVIO.SmartSensor.Logic.Contracts.DialogResult;
using Entry = Xamarin.Forms.Entry;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPopup : PopupBase
    {   
        /// <summary>
        /// Resolved once, when the type is first used, and shared by every instance.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        /// <summary>
        /// Matches any character that is not a digit.
        /// </summary>
        private static readonly Regex _nonNumericRegex = new Regex(@"[^\d]");

        /// <summary>
        /// Set just before Close by Cancel or a successful Save; if the popup disappears any other
        /// way, it keeps its default value.
        /// </summary>
        private DialogResult _result;

        private ChangePasswordValidator _validator;

        public static readonly BindableProperty OldPasswordProperty =
            BindableProperty.Create("OldPassword", typeof(string), typeof(ChangePasswordPopup), null, BindingMode.OneWay);

        public static readonly BindableProperty NewPasswordProperty =
            BindableProperty.Create("NewPassword", typeof(string), typeof(ChangePasswordPopup), null, BindingMode.OneWay);

        public static readonly BindableProperty ConfirmPasswordProperty =
            BindableProperty.Create("ConfirmPassword", typeof(string), typeof(ChangePasswordPopup), null, BindingMode.OneWay);

        public ChangePasswordPopup(ChangePasswordValidator validator, string defaultPasskey)
        {
            InitializeComponent();

            _validator = validator;
            // The localized template receives defaultPasskey as argument {0}.
            description.Text = string.Format(_localization.GetString("Text_ChangePasswordDescription"), defaultPasskey);
        }

        public event ChangePasswordClosedEventHandler OnPopupClosed;

        public static ChangePasswordPopup Create(ChangePasswordValidator validator, string defaultPasskey, ChangePasswordClosedEventHandler closedCallback = null)
        {
            var result = new ChangePasswordPopup(validator, defaultPasskey);

            // With a null callback, no handler is attached, and the null-conditional invoke in
            // OnDisappearing then does nothing.
            if (closedCallback != null)
                result.OnPopupClosed += closedCallback;

            return result;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The validator reads the entry texts, but the callback receives the bindable property
            // values instead.
            OnPopupClosed?.Invoke(_result, OldPassword, NewPassword);
        }

        public string OldPassword
        {
            get { return GetValue(OldPasswordProperty) as string; }
            set { SetValue(OldPasswordProperty, value); }
        }

        public string NewPassword
        {
            get { return GetValue(NewPasswordProperty) as string; }
            set { SetValue(NewPasswordProperty, value); }
        }

        public string ConfirmPassword
        {
            get { return GetValue(ConfirmPasswordProperty) as string; }
            set { SetValue(ConfirmPasswordProperty, value); }
        }

        private void OnCancelTapped(object sender, EventArgs e)
        {
            _result = DialogResult.Cancel;
            Close();
        }

        private void OnSaveTapped(object sender, EventArgs e)
        {
            // If validation fails, the popup stays open and _result keeps its previous value.
            if (_validator(oldPassword.Text, newPassword.Text, confirmPassword.Text))
            {
                _result = DialogResult.Ok;
                Close();
            }
        }

        private void OnPasswordEdit(object sender, PropertyChangedEventArgs e)
        {
            var entry = (Entry)sender;

            // Writing Text back raises another property change, but the second pass finds no
            // non-digits, so the edits stop. For example, "12a3" becomes "123".
            entry.Text = _nonNumericRegex.Replace(entry.Text, "");
        }

        private void OnPasswordUnfocused(object sender, EventArgs e)
        {
            newPasswordClose.IsVisible = false;
            oldPasswordClose.IsVisible = false;
            confirmPasswordClose.IsVisible = false;
        }

        private void OnOldPasswordFocused(object sender, EventArgs e)
        {
            oldPasswordClose.IsVisible = true;
        }

        private void OnOldPassCloseTapped(object sender, EventArgs e)
        {
            // Clearing the text between Unfocus and Focus leaves the field empty but focused
            // again, so its focused handler can show the clear icon that the unfocus handler hid.
            oldPassword.Unfocus();
            oldPassword.Text = "";
            oldPassword.Focus();
        }

        private void OnShowOldPasswordTapped(object sender, EventArgs e)
        {
            // Toggles between masked and plain text.
            oldPassword.IsPassword = !oldPassword.IsPassword;
        }

        private void OnOldPassCompleted(object sender, EventArgs e)
        {
            // The Completed handlers chain old, then new, then confirm, and end with Save.
            newPassword.Focus();
        }

        private void OnNewPasswordFocused(object sender, EventArgs e)
        {
            newPasswordClose.IsVisible = true;
        }

        private void OnNewPassCloseTapped(object sender, EventArgs e)
        {
            newPassword.Unfocus();
            newPassword.Text = "";
            newPassword.Focus();
        }

        private void OnShowNewPasswordTapped(object sender, EventArgs e)
        {
            newPassword.IsPassword = !newPassword.IsPassword;
        }

        private void OnNewPassCompleted(object sender, EventArgs e)
        {
            confirmPassword.Focus();
        }

        private void OnConfirmPasswordFocused(object sender, EventArgs e)
        {
            confirmPasswordClose.IsVisible = true;
        }

        private void OnConfirmPassCloseTapped(object sender, EventArgs e)
        {
            confirmPassword.Unfocus();
            confirmPassword.Text = "";
            confirmPassword.Focus();
        }

        private void OnShowConfirmPasswordTapped(object sender, EventArgs e)
        {
            confirmPassword.IsPassword = !confirmPassword.IsPassword;
        }

        private void OnConfirmPassCompleted(object sender, EventArgs e)
        {
            // Completing the last field behaves the same as tapping Save, including staying open
            // when validation fails.
            OnSaveTapped(sender, e);
        }
    }
}
