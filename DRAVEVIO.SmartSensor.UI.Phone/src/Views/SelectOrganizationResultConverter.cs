/*
 * Turns a JoinOrganizationType value into what the organization-result screen binds to: an image
 * when the target is an ImageSource, an input hint when the parameter reads "Placeholder", and a
 * localized result text otherwise. Localized strings come from one ILocalization instance shared
 * by all converter instances. Conversion only works one way.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class SelectOrganizationResultConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once through DependencyService and shared by every instance, so the
        /// implementation must be registered before this class is first used.
        /// </summary>
        static ILocalization _localization = DependencyService.Get<ILocalization>();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a value of any other type skips every branch and gets null.
            if (value != null && value is JoinOrganizationType)
            {
                // The target type is checked before the parameter, so an ImageSource binding gets
                // an image even when the parameter is "Placeholder".
                if (targetType == typeof(ImageSource))
                {
                    // An enum value that matches none of these cases leaves the switch and reaches
                    // the final null return.
                    switch ((JoinOrganizationType)value)
                    {
                        case JoinOrganizationType.CreateNew:
                        case JoinOrganizationType.JoinViaName:
                        case JoinOrganizationType.JoinViaMail:
                            return ImageSource.FromFile("stateResult_join.png");
                        case JoinOrganizationType.UseWithoutOrganization:
                            return ImageSource.FromFile("stateResult_withoutorg.png");
                        case JoinOrganizationType.RequestMoreInfo:
                            return ImageSource.FromFile("stateResult_moreInfo.png");
                    }
                }
                else if (parameter != null && parameter.ToString() == "Placeholder")
                {
                    switch ((JoinOrganizationType) value)
                    {
                        case JoinOrganizationType.CreateNew:
                        case JoinOrganizationType.JoinViaName:
                            return _localization.GetString("Title_OrganizationName");
                        case JoinOrganizationType.JoinViaMail:
                            return _localization.GetString("Placeholder_EmailAddress");
                        // UseWithoutOrganization and RequestMoreInfo have no hint, so the binding receives null.
                        default:
                            return null;
                    }
                }
                else
                {
                    // The resource key is built from the enum member's name, e.g. RequestMoreInfo gives
                    // "SelectOrganizationResult_RequestMoreInfo", so renaming a member changes which
                    // string is looked up.
                    return _localization.GetString(string.Format("SelectOrganizationResult_{0}", (JoinOrganizationType)value));
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Writing a value back, for example through a two-way binding, throws instead of
            // converting.
            throw new NotSupportedException();
        }
    }
}
