/*
 * Checks the login form on the client before handing off to the view model's "Login" command. The
 * constructor builds three reusable error popups with localized text. Tapping a popup's background
 * hides the error icon for its field. OnLoginClicked checks the user name for presence, then for
 * email format, then the password for presence, and stops at the first failure, showing that popup
 * below the failing field's container. Focus handlers show and hide the per-field clear buttons,
 * and completing the password entry runs the same checks as the login button.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : Base.PageBase, ILoginPage
    {
        #region "Constructor"

        public LoginPage() : base(typeof(LoginViewModel), true)
        {
            InitializeComponent();
            this.AllowBack = false;

            // Each popup is created once here and reused on every failed attempt, so its handlers
            // are attached only once.
            _emptyUserNamePopup = new Popups.EntryErrorPopup() { ErrorText = _localization.GetString("Error_EmailRequired") };
            _emptyUserNamePopup.BackgroundClicked += (s, e) => userErrorImage.IsVisible = false;

            _wrongUserNamePopup = new Popups.EntryErrorPopup() { ErrorText = _localization.GetString("Error_EnterEmail") };
            _wrongUserNamePopup.BackgroundClicked += (s, e) => userErrorImage.IsVisible = false;

            _emptyPassPopup = new Popups.EntryErrorPopup() { ErrorText = _localization.GetString("Error_PasswordRequired") };
            // Restores the show-password icon that OnLoginClicked hides while the password error
            // icon is visible.
            _emptyPassPopup.BackgroundClicked += (s, e) =>
            {
                showPasswordImage.IsVisible = true;
                passErrorImage.IsVisible = false;
            };
        }

        #endregion

        #region Popups

        /// <summary>
        /// Static, so it is initialized before any instance constructor runs and is ready for the
        /// popup texts above.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();
        private Popups.EntryErrorPopup _emptyUserNamePopup;
        private Popups.EntryErrorPopup _wrongUserNamePopup;
        private Popups.EntryErrorPopup _emptyPassPopup;

        readonly Thickness ErrorPopupCustomMargin = new Thickness(-7, -11, 0, 0);

        #endregion

        #region UI Events

        private async void OnLoginClicked(object sender, System.EventArgs e)
        {
            // The empty check must come before the email check, so a blank field gets the
            // "required" message rather than the format message.
            if (string.IsNullOrEmpty(userName.Text))
            {
                userErrorImage.IsVisible = true;
                await PopupManager.Current.ShowPopupAsync(_emptyUserNamePopup, userNameContainer, PopupRelativePosition.BelowAndRightAligned, ErrorPopupCustomMargin, true);
            }
            else if (!StringUtils.IsValidEmail(userName.Text))
            {
                userErrorImage.IsVisible = true;
                await PopupManager.Current.ShowPopupAsync(_wrongUserNamePopup, userNameContainer, PopupRelativePosition.BelowAndRightAligned, ErrorPopupCustomMargin, true);
            }
            else if (string.IsNullOrEmpty(password.Text))
            {
                // The show-password icon is hidden and the error icon shown; the popup's
                // background handler reverses both.
                showPasswordImage.IsVisible = false;
                passErrorImage.IsVisible = true;
                await PopupManager.Current.ShowPopupAsync(_emptyPassPopup, passwordContainer, PopupRelativePosition.BelowAndRightAligned, ErrorPopupCustomMargin, true);
            }
            else
            {
                // Execute login
                ViewModel.Commands["Login"].Execute(null);
            }
        }

        /// <summary>
        /// Either field losing focus hides both clear buttons, not just its own.
        /// </summary>
        private void OnUsernameUnfocused(object sender, System.EventArgs e)
        {
            userNameClose.IsVisible = false;
            passwordClose.IsVisible = false;
        }

        private void OnPasswordUnfocused(object sender, System.EventArgs e)
        {
            userNameClose.IsVisible = false;
            passwordClose.IsVisible = false;
        }

        private void OnUsernameFocused(object sender, System.EventArgs e)
        {
            userNameClose.IsVisible = true;
        }

        private void OnPasswordFocused(object sender, System.EventArgs e)
        {
            passwordClose.IsVisible = true;
        }

        private void OnUserNameCompleted(object sender, System.EventArgs e)
        {
            this.password.Focus();
        }

        private void OnPasswordCompleted(object sender, System.EventArgs e)
        {
            // Passes null sender and args, which OnLoginClicked never reads, so Enter on the
            // password field behaves like the button.
            this.OnLoginClicked(null, null);
        }

        private void OnNameCloseTapped(object sender, System.EventArgs e)
        {
            userName.Unfocus();
            // The field is emptied between Unfocus and Focus, so the cursor ends up back in the
            // cleared entry.
            userName.Text = "";
            userName.Focus();
        }

        private void OnPassCloseTapped(object sender, System.EventArgs e)
        {
            password.Unfocus();
            password.Text = "";
            password.Focus();
        }

        private void OnShowPasswordTapped(object sender, System.EventArgs e)
        {
            // Each tap flips masking, switching between hidden and visible password text.
            password.IsPassword = !password.IsPassword;
        }

        #endregion
    }
}
