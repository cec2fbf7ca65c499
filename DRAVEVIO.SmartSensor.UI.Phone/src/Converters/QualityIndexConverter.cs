using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Convert quality index to descriptions.
    /// </summary>
    public class QualityIndexConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once when the class is first used, so a localization service must already be
        /// registered with DependencyService by then.
        /// </summary>
        private static ILocalization _localization = DependencyService.Get<ILocalization>();

        /// <summary>
        /// Descriptions are looked up once at type initialization, so a later language change is
        /// not reflected until the app restarts. Only these two indices count as warnings; any
        /// other index gives an empty string or false.
        /// </summary>
        private static readonly Dictionary<QualityIndex, string> _descriptionMap =
            new Dictionary<QualityIndex, string>()
            {
                { QualityIndex.OutOfRange, _localization.GetString("Text_OutOfRange") },
                { QualityIndex.OutsideBoundaries, _localization.GetString("Text_OutOfBoundaries") }
            };

        /// <summary>
        /// Converting quality index to description.
        /// </summary>
        /// <param name="value">Should be a quality index enum.</param>
        /// <param name="targetType">Should be a string or boolean.</param>
        /// <param name="parameter">Optional parameter to customize the return value.</param>
        /// <param name="culture">Not used.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //  Check target type should be a string
            if (targetType == typeof(string))
            {
                // A null or non-QualityIndex value falls through to an empty string rather than
                // throwing.
                if (value is QualityIndex index)
                {
                    // Find the description map of the value.
                    return _descriptionMap.ContainsKey(index) ? _descriptionMap[index] : string.Empty;
                }

                return string.Empty;
            }

            if (targetType == typeof(bool))
            {
                if (value is QualityIndex index)
                {
                    // Only the exact text "Inverse" flips the result; any other parameter is
                    // ignored.
                    var inverse = parameter?.ToString() == "Inverse";
                    var result = _descriptionMap.ContainsKey(index);
                    return inverse ? !result : result;
                }

                // A non-QualityIndex value is always false, even with "Inverse", so the bound
                // element stays hidden either way.
                return false;
            }

            // Other target types get the input back unchanged.
            return value;
        }

        /// <summary>
        /// Not supported.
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
