/*
 * A phone page where the user joins an organization by name or by email address, or skips the
 * step. Three selection handlers reuse one entry field: each sets the field's placeholder, clears
 * its text, picks a keyboard and shows or hides the description, entry stack and warning. The view
 * model's OrganizationHistory decides whether the history icon is shown, both when that property
 * changes and when organization mode is chosen. Tapping the icon opens a menu of history items,
 * and picking one copies its label into the entry. Pressing the keyboard's done key runs the view
 * model's "Done" command.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using WELLATO.XForms.Controls;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class JoinOrganizationPage : PageBase, Logic.Contracts.Views.IJoinOrganizationPage
    {
        #region Private Fields

        /// <summary>
        /// Holds the base ViewModel cast to its concrete type, giving the handlers typed access to
        /// OrganizationHistory.
        /// </summary>
        private readonly JoinOrganizationViewModel _viewModel;
        /// <summary>
        /// Static, so the localization service is resolved once and shared by every instance of the
        /// page.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();
        #endregion

        #region Constructors

        public JoinOrganizationPage() : base(typeof(JoinOrganizationViewModel), true)
        {
            // The cast yields null if ViewModel is not a JoinOrganizationViewModel, and the
            // subscription on the next line would then throw.
            _viewModel = ViewModel as JoinOrganizationViewModel;
            _viewModel.PropertyChanged += OnPropertyChanged;
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(JoinOrganizationViewModel.OrganizationHistory))
            {
                // The null-conditional makes a null history compare as false, so the icon hides; a
                // history of 3 items gives 3 > 0 and shows it.
                popupImage.IsVisible = _viewModel.OrganizationHistory?.Count() > 0;
            }
        }

        private void OnOrganizationSelected(bool isSelected)
        {
            if (isSelected)
            {
                joinOrganizationDescription.IsVisible = true;
                organizationStack.IsVisible = true;
                warning.IsVisible = true;

                organizationName.Placeholder = _localization.GetString("Text_Organization");
                // Clearing the text keeps a value typed in one mode from being carried into
                // another.
                organizationName.Text = "";
                organizationName.Keyboard = Keyboard.Default;

                //Show popup image 
                //only if organization history exist
                if (!popupImage.IsVisible)
                {
                    // Recomputed only while hidden, because a visible icon was already set from
                    // the history by OnPropertyChanged.
                    popupImage.IsVisible = _viewModel.OrganizationHistory?.Count() > 0;
                }
            }
        }

        private void OnEmailSelected(bool isSelected)
        {
            if (isSelected)
            {
                joinOrganizationDescription.IsVisible = false;
                organizationStack.IsVisible = true;
                warning.IsVisible = true;

                organizationName.Placeholder = _localization.GetString("Placeholder_EmailAddress");
                organizationName.Text = "";
                organizationName.Keyboard = Keyboard.Email;

                // Hidden in email mode whatever the history holds, since a picked history item
                // would put an organization label into the email field.
                popupImage.IsVisible = false;
            }
        }

        private void OnSkipSelected(bool isSelected)
        {
            if (isSelected)
            {
                joinOrganizationDescription.IsVisible = false;
                organizationStack.IsVisible = false;
                // Only visibility changes here; the entry keeps its text, placeholder and keyboard
                // from the previous mode.
                warning.IsVisible = false;
            }
        }

        private async void OnOpenOrganizationClicked(object sender, EventArgs e)
        {
            // Each history item becomes a menu entry, and a pick is routed to
            // OnOrganizationItemSelected.
            var orgaHistoryPopup = MenuPopup.Create(_viewModel.OrganizationHistory, OnOrganizationItemSelected, horizontalOptions:LayoutOptions.Start);
            // The menu closes on an outside tap, so no selection is a valid outcome.
            await PopupManager.Current.ShowPopupAsync(orgaHistoryPopup, popupImage, PopupRelativePosition.BelowAndRightAligned);
        }

        private void OnEntryCompleted(object sender, EventArgs e)
        {
            // Executes the Done command when the enter/done key on the keyboard is pressed.
            ViewModel.Commands["Done"]?.Execute(null);
        }

        //update the item selection from popup to ui
        private void OnOrganizationItemSelected(IMenuItemModel selectedItem)
        {
            // Replaces anything already typed, and leaves the current mode, placeholder and
            // keyboard as they are.
            organizationName.Text = selectedItem.Label;
        }
        #endregion
    }
}
