/*
 * Formats a bound count into a localized count label, returning an empty string for null or any
 * value whose text contains "-1"; the conversion is one-way, and reverse binding throws.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class DescriptionCountConverter : IValueConverter
    {
        private static ILocalization _localization = DependencyService.Get<ILocalization>();

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast to string, so it must be bound as text; a value like "-1" or
            // "5-10" also hides the label.
            if (value != null && !((string)value).Contains("-1")) 
            {
                return string.Format(_localization.GetString("Text_Count"), value.ToString());
            }
            return string.Empty;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
