/*
 * Turns a JoinOrganizationWizardState into a state image or a localized label, depending on the
 * binding's target type; both names are built from the enum value's text.
 */
using System;
using System.Text;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class SelectOrganizationStateConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once and shared by every converter instance.
        /// </summary>
        static ILocalization _localization = DependencyService.Get<ILocalization>();
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any non-state value yields null; an image target gets "state_" plus the enum
            // name plus ".png", and any other target gets a localized string.
            if(value == null || !(value is JoinOrganizationWizardState))
                return null;
            else if(targetType == typeof(ImageSource))
                return ImageSource.FromFile(String.Format("state_{0}.png", (JoinOrganizationWizardState)value));
            else
                return _localization.GetString(String.Format("SelectOrganizationState_{0}", (JoinOrganizationWizardState)value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion only works one way.
            throw new NotImplementedException();
        }
    }
}
