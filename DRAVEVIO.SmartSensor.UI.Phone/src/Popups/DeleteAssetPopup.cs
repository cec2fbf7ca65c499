/*
 * Shows a delete confirmation for an asset that asks for a deletion reason, optional free text and
 * whether to reset the sensor. Callers go through Create, which runs the private constructor,
 * fills the question text, reason list and reset visibility, and subscribes the callback. The OK
 * and Cancel handlers only record the outcome in _result and _resetSensor and call Close.
 * OnDisappearing then reports those fields, the editor text and the reason id through
 * OnPopupClosed, so the outcome has to be set before Close is called.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.UI.Phone.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DeleteAssetPopup : PopupBase
    {
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>(DependencyFetchTarget.GlobalInstance);

        public static readonly BindableProperty SelectedReasonProperty =
            BindableProperty.Create(nameof(SelectedReason), typeof(IMenuItemModel), typeof(DeleteAssetPopup), null, BindingMode.OneWay);

        public static readonly BindableProperty ReasonListProperty =
            BindableProperty.Create(nameof(ReasonList), typeof(IEnumerable<IMenuItemModel>), typeof(DeleteAssetPopup), null, BindingMode.OneWay);

        /// <summary>
        /// Stays NotSet if the popup disappears without either button being tapped, and that is the
        /// value OnDisappearing then reports.
        /// </summary>
        DialogResult _result;
        bool _resetSensor;

        public IMenuItemModel SelectedReason
        {
            get
            {
                return GetValue(SelectedReasonProperty) as IMenuItemModel;
            }
            set
            {
                SetValue(SelectedReasonProperty, value);
            }
        }

        public IEnumerable<IMenuItemModel> ReasonList
        {
            get
            {
                return GetValue(ReasonListProperty) as IEnumerable<IMenuItemModel>;
            }
            set
            {
                SetValue(ReasonListProperty, value);
            }
        }

        private DeleteAssetPopup()
        {
            InitializeComponent();

            _result = DialogResult.NotSet;
            _resetSensor = false;
        }

        public void UpdateComponents(string value, bool isResetVisible, IEnumerable<IMenuItemModel> reasons)
        {
            this.ReasonList = reasons;

            this.resetContainer.IsVisible = isResetVisible;

            // The label's XAML text serves as the format template, with the asset name as argument
            // {0}; with a template "Delete {0}?" and the name "Pump", the label reads "Delete
            // Pump?".
            value = string.Format(this.question.Text, value);
            this.SetText(this.question, value);
        }

        private void SetText(Label label, string value)
        {
            // Hides the label instead of showing an empty line.
            if (string.IsNullOrEmpty(value))
            {
                label.IsVisible = false;
                return;
            }

            label.Text = value;
        }

        /// <summary>
        /// The placeholder label stands in for the editor's hint: it is hidden while the editor has
        /// focus and shown again on leaving only if nothing was typed.
        /// </summary>
        private void OnEditorFocused(object sender, EventArgs e)
        {
            this.placeHolderText.IsVisible = false;
        }

        private void OnEditorUnfocused(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.editor.Text))
            {
                this.placeHolderText.IsVisible = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // A missing reason is reported as id -1, and the reset flag stays false unless OK
            // succeeded; because this runs on every disappearance, a cancel or dismiss still
            // invokes the handler.
            this.OnPopupClosed?.Invoke(_result, this.editor.Text, this.SelectedReason?.Id ?? -1, _resetSensor);
        }

        private void OnCancelTapped(object sender, EventArgs e)
        {
            _result = DialogResult.Cancel;
            this.Close();
        }

        private async void OnOkTapped(object sender, EventArgs e)
        {
            if (this.SelectedReason == null)
            {
                await PopupManager.Current.ShowMessageAsync(_localization.GetString("Error_DeleteSelectReason"));
                return;
            }

            // The "Other" reason is accepted only with text in the editor; every other reason may
            // leave the editor empty.
            if (this.SelectedReason.Id == (int)DeletetionReason.Other && string.IsNullOrEmpty(this.editor.Text))
            {
                await PopupManager.Current.ShowMessageAsync(_localization.GetString("Error_DeleteSpecifyReason"));
                return;
            }

            _result = DialogResult.Ok;
            _resetSensor = reset_sensor.IsSelected.Value;
            this.Close();
        }

        public event DeleteAssetClosedEventHandler OnPopupClosed;

        public static DeleteAssetPopup Create(string assetName, bool isResetVisible, IEnumerable<IMenuItemModel> reasons,
            DeleteAssetClosedEventHandler closedCallback = null)
        {
            var popup = new DeleteAssetPopup();

            popup.UpdateComponents(assetName, isResetVisible, reasons);

            if (closedCallback != null)
                popup.OnPopupClosed += closedCallback;

            return popup;
        }
    }
}
