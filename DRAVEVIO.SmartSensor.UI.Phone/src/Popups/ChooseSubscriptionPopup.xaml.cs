/*
 * Shows the original and the new sensor subscription, each as a localized "expiring on" line, and
 * reports the user's choice when the popup disappears. Create builds the popup, fills both texts
 * and optionally subscribes a close callback. Tapping OK records DialogResult.Ok and closes; any
 * other way of closing leaves _result at its default value. On disappearing, the handler receives
 * that result plus whether the original-subscription control is selected.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseSubscriptionPopup : PopupBase
    {
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();
        /// <summary>
        /// Stays unset until OK is tapped, so the close event can tell confirmation apart from
        /// dismissal.
        /// </summary>
        private DialogResult _result;

        public event ChooseSubscriptionClosedEventHandler OnPopupClosed;

        public ChooseSubscriptionPopup()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // True only when the control showing the original subscription is selected.
            var changeSubscription = originalSubscription.IsSelected == true;
            OnPopupClosed?.Invoke(_result, changeSubscription);
        }

        void OnOkTapped(object sender, EventArgs e)
        {
            _result = DialogResult.Ok;
            Close();
        }

        private void UpdateComponents(SensorSubscriptionDetailsResponse originalSubscription, SensorSubscriptionDetailsResponse newSubscription)
        {
            // The parameters shadow the XAML controls of the same names, so "this." is needed to
            // reach the controls.
            this.originalSubscription.Text = string.Format(_localization.GetString("Text_SubscriptionExpiringOn"), originalSubscription.SubscriptionLevel.Description, LocalizeUtils.ToString(originalSubscription.EndDate));
            this.newSubscription.Text = string.Format(_localization.GetString("Text_SubscriptionExpiringOn"), newSubscription.SubscriptionLevel.Description, LocalizeUtils.ToString(newSubscription.EndDate));
        }

        /// <summary>
        /// UpdateComponents is private, so this is the only place where the texts are filled; a
        /// null callback is simply not subscribed.
        /// </summary>
        public static ChooseSubscriptionPopup Create(SensorSubscriptionDetailsResponse originalSubscription, SensorSubscriptionDetailsResponse newSubscription, ChooseSubscriptionClosedEventHandler closedCallback = null)
        {
            var popup = new ChooseSubscriptionPopup();

            popup.UpdateComponents(originalSubscription, newSubscription);

            if (closedCallback != null)
            {
                popup.OnPopupClosed += closedCallback;
            }

            return popup;
        }
    }
}
