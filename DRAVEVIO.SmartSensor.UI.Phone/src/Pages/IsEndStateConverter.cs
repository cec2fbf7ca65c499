/*
 * Maps the join-organization wizard state to a boolean for bindings.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
    using Xamarin.Forms;
    using DRAVEVIO.SmartSensor.Logic.Model;
    using System;
    
    
    /// <summary>
    /// Gives true for any JoinOrganizationType except None (the wizard still asking). The parameter "Inverse" flips the
    /// result.
    /// </summary>
    public class IsEndStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any other type always gives false, and "Inverse" is not applied on this
            // path.
            if (value is JoinOrganizationType)
            {
                var valueBool = (JoinOrganizationType)value != JoinOrganizationType.None;

                // The parameter is compared as a case-sensitive string, so only exactly "Inverse"
                // flips the result; a null parameter leaves it unchanged.
                if (parameter?.ToString() == "Inverse")
                    return !valueBool;
                else
                    return valueBool;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter; writing a value back through it
            // throws.
            throw new NotImplementedException();
        }
    }
}
