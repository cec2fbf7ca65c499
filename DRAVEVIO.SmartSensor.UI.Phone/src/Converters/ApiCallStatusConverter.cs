/*
 * Turns a bound JobStatus into its icon's resource name through one static table, built once and
 * shared by every instance; conversion runs one way only.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using static DRAVEVIO.SmartSensor.UI.Phone.Constants.ResourceConstants;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Maps a JobStatus to its icon. Statuses not in the map, and values that are not JobStatus,
    /// give an empty string.
    /// </summary>
    internal class ApiCallStatusConverter : IValueConverter
    {
        /// <summary>
        /// Keys must stay unique, since a duplicate key in this initializer throws when the type is
        /// first used.
        /// </summary>
        private static readonly Dictionary<JobStatus, string> _assetIcons = new Dictionary<JobStatus, string>
        {
            {JobStatus.Downloading, ApiCallStatusDownloading},
            {JobStatus.Uploading, ApiCallStatusUploading},
            {JobStatus.Success, ApiCallStatusSuccess},
            {JobStatus.Fail, ApiCallStatusFail}
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is JobStatus jobStatus)
            {
                // TryGetValue looks the key up once.
                if (_assetIcons.TryGetValue(jobStatus, out var iconString))
                {
                    return iconString;
                }
            }
                        
            // A null value fails the pattern test and also ends here.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Use this converter only in one-way bindings, because writing a value back throws
            // here.
            throw new NotSupportedException();
        }
    }
}
