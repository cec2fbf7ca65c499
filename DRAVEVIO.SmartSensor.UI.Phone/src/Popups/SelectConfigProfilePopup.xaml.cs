/*
 * Shows a popup listing configuration profiles and reports the user's choice through
 * OnPopupClosed. The profiles are bound to an items control, and selecting one enables the OK
 * button. Confirm then raises the event with Ok and the selected profile, while Cancel raises it
 * with Cancel and null. Create subscribes an optional callback before returning the popup.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using WELLATO.XForms.Controls;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    public partial class SelectConfigProfilePopup : PopupBase
    {
        public event SelectAssetTypeEventHandler OnPopupClosed;

        public SelectConfigProfilePopup(IEnumerable<ConfigurationProfile> configProfiles)
        {
            InitializeComponent();
            assetTypeItemsControl.ItemsSource = configProfiles;
        }

        public static SelectConfigProfilePopup Create(IEnumerable<ConfigurationProfile> configProfiles, SelectAssetTypeEventHandler closedCallback = null)
        {
            var popup = new SelectConfigProfilePopup(configProfiles);
            if (closedCallback != null)
            {
                popup.OnPopupClosed += closedCallback;
            }
            return popup;
        }

        private void OnSelectedChanged(bool isSelected)
        {
            // Deselection leaves the OK button as it was.
            if (isSelected) buttonOK.IsEnabled = true;
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            OnPopupClosed?.Invoke(DialogResult.Cancel, null);
            Close();
        }

        private void OnConfirmButtonClicked(object sender, EventArgs e)
        {
            // Ignores a confirm made before any profile has been selected.
            if (!buttonOK.IsEnabled) return;
            // Reads the profile from the BindingContext of the first selected child; with none
            // selected this yields null and the popup stays open.
            var selectedAssetTypeItem = (ConfigurationProfile)assetTypeItemsControl.Children.OfType<SelectableControl>().FirstOrDefault(p => p.IsSelected == true)?.BindingContext;
            if (selectedAssetTypeItem != null)
            {
                OnPopupClosed?.Invoke(DialogResult.Ok, selectedAssetTypeItem);
                Close();
            }
        }
    }
}
