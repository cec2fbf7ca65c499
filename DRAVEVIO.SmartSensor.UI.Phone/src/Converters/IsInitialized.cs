using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Converting any value to whether it is initialized.
    /// </summary>
    public class IsInitialized : IValueConverter
    {
        /// <summary>
        /// Converting any value to whether it is initialized.
        /// </summary>
        /// <param name="value">Can be anything.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">'Inverse' inverses the result.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>True for a non-empty collection or string or any other non-null value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Find if the value is initialized.
            var isInitialized = false;

            // Checked before string because string is itself IEnumerable, so the string branch
            // below is never reached; an empty string still gives false through this branch.
            if (value is IEnumerable)
            {
                // Enumerates at most one element, so large collections cost little.
                isInitialized = (value as IEnumerable).Cast<object>().Any();
            }
            else if (value is string)
            {
                isInitialized = !string.IsNullOrEmpty(value as string);
            }
            else
            {
                // Any non-null non-collection counts, including false or zero.
                isInitialized = value != null;
            }

            var inverse = parameter?.ToString() == "Inverse";
            return inverse ? !isInitialized : isInitialized;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Not used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
