using System;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{

    /// <summary>
    /// Converter to convert Asset's SensorRange to the asset compliant icon.
    /// </summary>
    class SensorRangeToIconConverter : IValueConverter
    {
        /// <summary>
        /// Converts the Range for an given sensor to icon as required by design for displaying quality.
        /// Here we are returning resource name and not a path. If anyone wants to change it, you will have 
        /// to make the corresponding changes in the binding.
        /// </summary>
        /// <param name="value">SensorRange enum.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Image Resource, or ArgumentException if SensorRange is not expected.</returns>
        /// <remarks>Both parameter and targetBinding are not used. </remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other type reaches the throw below, so bindings must only supply
            // SensorRange values.
            if (value is SensorRange)
            {
                switch ((SensorRange)value)
                {
                    case SensorRange.Close:
                        return "icon_strength_high.png";
                    case SensorRange.Far:
                        return "icon_strength_low.png";
                    case SensorRange.Medium:
                        return "icon_strength_medium.png";
                    // OutOfRange gives no icon, leaving the image empty.
                    case SensorRange.OutOfRange:
                        return null;
                }
            }

            // Also reached by a SensorRange value outside the four handled cases.
            throw new ArgumentException($"SensorRange Expected. {value?.GetType()} sent");
        }

        /// <summary>
        /// We are not supporting Convert back.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Not implemented exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// This Converter returns a boolean visibility for the input, whatever the target type.
    /// Even the Type is Object, as long as it can be converted to an IEnumerable it will return a value.
    /// </summary>
    public class ToVisibility : IValueConverter
    {
        /// <summary>
        /// Here we are supporting 3 types, Boolean, Int(True false) and IEnumerable values. If any there will be used
        /// to decide visibility.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter">'Inverse' inverses the behaviour. Visible becomes Collapsed and vice-versa.</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything not bool, int or a collection stays hidden, including null.
            var visible = false;

            if (value is bool)
            {
                visible = (bool)value;
            }

            if (value is int)
            {
                // Negative counts are treated like zero.
                visible = (int)value > 0;
            }

            // Checked last, but no value is both a collection and a bool or int, so the order does
            // not matter. A string is IEnumerable, so a non-empty string is visible.
            if (value is System.Collections.IEnumerable)
            {
                // Count() walks the whole collection; Any() would stop at the first item.
                visible = (value as System.Collections.IEnumerable).Cast<object>().Count() > 0;
            }

            if (parameter?.ToString() == "Inverse")
            {
                visible = !visible;
            }

            return visible;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
