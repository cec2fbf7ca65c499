/*
 * Lets the user edit a bearing designation for one nameplate item, split into type, dimension and
 * diameter parts. OnCreate parses the item's stored value into a BearingDesignationModel. Each of
 * the three selection commands overwrites one part, and BearingValue recombines the parts on every
 * read. Completing validates the parts, matches the combined value against the item's allowed
 * labels and writes the match back before leaving; going back with unsaved changes asks first.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A view model containing the logic behind the bearing designation page.
    /// </summary>
    public class BearingDesignationViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Set in OnCreate and read by back handling and completion, so OnCreate must run before
        /// either; its BearingNameplateItem is where the chosen label is written back.
        /// </summary>
        private BearingDesignationParameters _bearingDesignationParams;

        /// <summary>
        /// Creates a new instance of the <see cref="BearingDesignationViewModel"/> class.
        /// </summary>
        public BearingDesignationViewModel()
        {
            // The keys are the names the page binds to; the three selection commands receive the
            // chosen part as a string parameter.
            Commands["CompleteEditingBearing"] = new Command(CmdCompleteEditingBearing);
            Commands["BearingTypeSelected"] = new Command<string>(CmdBearingTypeSelected);
            Commands["BearingDimensionSelected"] = new Command<string>(CmdBearingDimensionSelected);
            Commands["BearingDiameterSelected"] = new Command<string>(CmdBearingDiameterSelected);
        }

        /// <summary>
        /// Called on page creation when has some created data.
        /// </summary>
        /// <param name="navigationData">The created data.</param>
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The as-cast turns both null and a value of another type into null, so both end in
            // the exception below.
            _bearingDesignationParams = navigationData as BearingDesignationParameters;
            if (_bearingDesignationParams == null)
            {
                throw new ArgumentException("Navigation data required: BearingDesignationParameters");
            }
            NameplateTitle = _bearingDesignationParams.NameplateTitle;
            // When ParseBearingValue returns null, editing starts from an empty model, so
            // BearingDesignation is not null after this line.
            BearingDesignation = BearingDesignationUtils.ParseBearingValue(_bearingDesignationParams.BearingNameplateItem.ItemValue) ??
                     new BearingDesignationModel();
        }

        /// <summary>
        /// Called when user presses back button, go back to previous page by default.
        /// </summary>
        public override void OnBackRequested()
        {
            // Spaces are removed and letters upper-cased so that formatting alone doesn't count as
            // a change; the result is null when the item has no value.
            var savedValue = _bearingDesignationParams.BearingNameplateItem.ItemValue?.Replace(" ", string.Empty)?.ToUpperInvariant();
            // Leaves without asking when nothing was entered or the combined value equals the
            // saved one; otherwise only Ok in the warning discards the edit and goes back.
            if (string.IsNullOrEmpty(BearingValue) || BearingValue == savedValue)
            {
                base.OnBackRequested();
                return;
            }

            Popup.ShowMessageAsync(string.Empty, Localization.GetString("Text_ChangeLostWarning"), Localization.GetString("Text_Cancel"), Localization.GetString("Text_Ok"),
                result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        base.OnBackRequested();
                    }
                },
                false);
        }

        private void CmdCompleteEditingBearing()
        {
            if (BearingDesignationUtils.IsBearingDesignationValid(BearingDesignation))
            {
                var bearingNameplateItem = _bearingDesignationParams.BearingNameplateItem;
                // With no item list, null is passed on to the lookup.
                var bearingValues = bearingNameplateItem.ItemList?.Select(p => p.Label);
                var bearingLabel = BearingDesignationUtils.FindBearingValue(bearingValues, BearingValue);
                if (bearingLabel != null)
                {
                    // The matched label from the list, not the raw BearingValue, becomes the
                    // item's value before the page goes back.
                    bearingNameplateItem.ItemValue = bearingLabel;
                    Navigation.GoBackAsync();
                }
                else
                {
                    // With no matching label, the page stays open and the message shows the
                    // combined value.
                    Popup.ShowMessageAsync(string.Empty, string.Format(Localization.GetString("Text_BearingNotAllowed"), BearingValue), null, Localization.GetString("Text_Ok"), null, false);
                }
            }
            else
            {
                Popup.ShowMessageAsync(string.Empty, Localization.GetString("Text_CorrectRedFields"), null, Localization.GetString("Text_Ok"), null, false);
            }
        }

        private void CmdBearingTypeSelected(string value)
        {
            BearingDesignation.BearingType = value;
        }

        private void CmdBearingDimensionSelected(string value)
        {
            BearingDesignation.Dimension = value;
        }

        private void CmdBearingDiameterSelected(string value)
        {
            BearingDesignation.Diameter = value;
        }

        /// <summary>
        /// Gets the title of the bearing.
        /// </summary>
        public string NameplateTitle { get => Get<string>(); private set => Set(value); }

        /// <summary>
        /// Gets the different parts of the designation.
        /// </summary>
        public BearingDesignationModel BearingDesignation { get => Get<BearingDesignationModel>(); private set => Set(value); }

        /// <summary>
        /// Gets the combined bearing value.
        /// </summary>
        public string BearingValue => BearingDesignationUtils.GetBearingValue(BearingDesignation);
    }
}
