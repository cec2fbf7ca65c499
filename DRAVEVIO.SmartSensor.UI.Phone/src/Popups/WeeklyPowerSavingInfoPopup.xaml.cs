/*
 * Shows a weekly power-saving schedule in a popup, either as a success confirmation or as a
 * details view with an edit option. Create builds the popup by chaining setters that each return
 * the same instance: it picks the texts from a flag, binds the schedule to the list and attaches
 * the caller's handler to a private event. Tapping edit raises that event, and the confirm button
 * closes the popup.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
  
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeeklyPowerSavingInfoPopup : PopupBase
    {
        /// <summary>
        /// Resolved once through the DependencyService when the type is first used, then shared by
        /// every popup instance.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public WeeklyPowerSavingInfoPopup()
        {
            InitializeComponent();
        }

        public static WeeklyPowerSavingInfoPopup Create(PowerSavingWeekConfig weeklySchedule, bool isSuccessfulOperationPopup, 
            EventHandler editPowerSavingCallback)
        {
            return new WeeklyPowerSavingInfoPopup()
                .SetPopupTexts(isSuccessfulOperationPopup)
                .SetWeeklySchedule(weeklySchedule)
                .RegisterEditPowerSavingCallback(editPowerSavingCallback);
        }

        private WeeklyPowerSavingInfoPopup SetPopupTexts(bool isSuccessfulOperationPopup)
        {
            // In the success view the edit button is hidden, so the popup only confirms the
            // change.
            if (isSuccessfulOperationPopup)
            {
                titleLabel.Text = _localization.GetString("Title_OperationSuccessful");
                descriptionLabel.Text = _localization.GetString("Text_PowerSavingEnabled");
                editPowerSavingButton.IsVisible = false;
            }
            else
            {
                titleLabel.Text = _localization.GetString("WeeklyPowerSaving_Title");
                descriptionLabel.Text = _localization.GetString("Text_PowerSavingWeeklyDetails");
                editPowerSavingButton.IsVisible = true;
            }

            return this;
        }

        private WeeklyPowerSavingInfoPopup SetWeeklySchedule(PowerSavingWeekConfig weeklySchedule)
        {
            timeIntervals.ItemsSource = weeklySchedule;
            return this;
        }

        private WeeklyPowerSavingInfoPopup RegisterEditPowerSavingCallback(EventHandler editPowerSavingCallback)
        {
            // Adding a null handler leaves the event unchanged.
            EditPowerSavingCallback += editPowerSavingCallback;
            return this;
        }

        private void OnEditPowerSavingTapped(object sender, System.EventArgs e)
        {
            // The null-conditional call means a tap with no subscribed handler does nothing.
            EditPowerSavingCallback?.Invoke(this, EventArgs.Empty);
        }

        private void OnConfirmButtonClicked(object sender, EventArgs e)
        {
            Close();
        }

        private event EventHandler EditPowerSavingCallback;
    }
}
