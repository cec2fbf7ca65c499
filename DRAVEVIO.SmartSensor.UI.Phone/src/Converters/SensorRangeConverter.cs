using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    public class SensorRangeConverter : IValueConverter
    {
        /// <summary>
        /// OutOfRange is deliberately absent, so it produces no image.
        /// </summary>
        private static readonly Dictionary<SensorRange, string> _sensorRangeIcons =
            new Dictionary<SensorRange, string>()
            {
                { SensorRange.Far, "proximity_far" },
                { SensorRange.Medium, "proximity_medium" },
                { SensorRange.Close, "proximity_close" },
            };

        /// <summary>
        /// Convert sensor range to icon names.
        /// </summary>
        /// <param name="value">Sensor range in SensorRange.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SensorRange sensorRange)
            {
                if (_sensorRangeIcons.ContainsKey(sensorRange))
                {
                    // Returns an ImageSource, not a name, so bind it to an Image Source directly.
                    return ImageSource.FromFile(_sensorRangeIcons[sensorRange]);
                }
            }

            // Null leaves the image blank for OutOfRange, null or other types.
            return null;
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
