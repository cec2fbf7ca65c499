/*
 * Page for entering a bearing designation made of four parts: type, dimension, diameter and size.
 * Its constructor fills three dropdowns from the value lists in BearingDesignationUtils. Tapping a
 * dropdown or focusing an entry swaps the hint image and shows the one matching help label group.
 * Entry text is forced to upper case. A companion converter colours each entry border by checking
 * its text with the matching BearingDesignationUtils validator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BearingDesignationPage : PageBase, Logic.Contracts.Views.IBearingDesignationPage
    {
        public BearingDesignationPage() : base(typeof(Logic.ViewModels.BearingDesignationViewModel), true) {
            InitializeComponent();

            // Each bearing type item also carries a key built from its lowercased value, so a
            // value "AB" gets "bearing_type_ab". Dimension and diameter items carry no such key.
            bearingType.ItemList = BearingDesignationUtils.BearingTypeValues.Select(p => new MenuItemModel(p, -1, MenuItemType.Item, $"bearing_type_{p.ToLowerInvariant()}"));
            dimension.ItemList = BearingDesignationUtils.BearingDimensionValues.Select(p  => new MenuItemModel(p, -1, MenuItemType.Item));
            // The diameter list starts with a "-" entry, so it offers one more choice than
            // BearingDiameterValues holds.
            var diameterItemList = new List<MenuItemModel> { new MenuItemModel("-", -1, MenuItemType.Item) };
            diameterItemList.AddRange(BearingDesignationUtils.BearingDiameterValues.Select(p => new MenuItemModel(p, -1, MenuItemType.Item)));
            diameter.ItemList = diameterItemList;

            // This prevent autocomplete from happenning in the bearing textboxes
            sizeEntry.Keyboard = Keyboard.Create(KeyboardFlags.All);
        }

        /// <summary>
        /// The sender is matched against each dropdown in turn. Each branch sets its own hint image
        /// and leaves only its label group visible, which is two labels for dimension and one label
        /// otherwise. A sender that matches none of them leaves the hints unchanged.
        /// </summary>
        private void OnDropdownTapped(object sender, EventArgs e) {
            if (sender.Equals(bearingType)) {
                bearingHintImage.Source = "bearing_type_info";
                bearingTypeLabel.IsVisible = true;
                radialBearingLabel.IsVisible = false;
                thrustBearingLabel.IsVisible = false;
                diameterLabel.IsVisible = false;
                sizeLabel.IsVisible = false;
            }
            else if (sender.Equals(dimension)) {
                bearingHintImage.Source = "bearing_dimension_info";
                bearingTypeLabel.IsVisible = false;
                radialBearingLabel.IsVisible = true;
                thrustBearingLabel.IsVisible = true;
                diameterLabel.IsVisible = false;
                sizeLabel.IsVisible = false;
            }
            else if (sender.Equals(diameter)) {
                bearingHintImage.Source = "bearing_diameter_info";
                bearingTypeLabel.IsVisible = false;
                radialBearingLabel.IsVisible = false;
                thrustBearingLabel.IsVisible = false;
                diameterLabel.IsVisible = true;
                sizeLabel.IsVisible = false;
            }
        }

        /// <summary>
        /// Focusing an entry clears the hint image and shows only the size label.
        /// </summary>
        private void OnBearingEntryFocused(object sender, FocusEventArgs e) {
            bearingHintImage.Source = null;
            bearingTypeLabel.IsVisible = false;
            radialBearingLabel.IsVisible = false;
            thrustBearingLabel.IsVisible = false;
            diameterLabel.IsVisible = false;
            sizeLabel.IsVisible = true;
        }

        /// <summary>
        /// Setting Text raises TextChanged again. On that second call the text is already upper
        /// case, so the comparison fails and no further write happens. For example, "6205" followed
        /// by typing "z" sets "6205Z", and the repeat call stops there. A null new value gives a
        /// null text.
        /// </summary>
        private void OnEntryTextChanged(object sender, TextChangedEventArgs e) {
            var entry = (Entry) sender;
            var text = e.NewTextValue?.ToUpperInvariant();
            if (entry.Text != text) {
                entry.Text = text;
            }
        }        
    }

    /// <summary>
    /// Converts a string into a border colour. It returns ShadowColor when the text passes the
    /// validator chosen by the BearingDesignationType parameter, and AppRedColor otherwise. A
    /// parameter that is not that enum, or is an enum value outside the four cases, also falls
    /// through to red.
    /// </summary>
    public class BearingEntryBorderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var shadowColor = (Color)Application.Current.Resources["ShadowColor"];
            var appRedColor = (Color)Application.Current.Resources["AppRedColor"];
            var input = value as string;
            if (parameter is BearingDesignationType) {
                switch ((BearingDesignationType) parameter) {
                    case BearingDesignationType.BearingType:
                        return BearingDesignationUtils.IsBearingTypeValid(input) ? shadowColor : appRedColor;
                    case BearingDesignationType.Dimension:
                        return BearingDesignationUtils.IsBearingDimensionValid(input) ? shadowColor : appRedColor;
                    case BearingDesignationType.Diameter:
                        return BearingDesignationUtils.IsBearingDiameterValid(input) ? shadowColor : appRedColor;
                    case BearingDesignationType.Size:
                        return BearingDesignationUtils.IsBearingSizeValid(input) ? shadowColor : appRedColor;
                }
            }
            return appRedColor;
        }

        /// <summary>
        /// Converting back always throws, so this converter supports only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
