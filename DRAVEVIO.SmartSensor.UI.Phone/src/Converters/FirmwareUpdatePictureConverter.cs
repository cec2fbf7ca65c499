/*
 * Maps an AssetTypeId to its firmware update picture key. Values that are not an AssetTypeId, or
 * types missing from the map, give an empty string.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using static DRAVEVIO.SmartSensor.UI.Phone.Constants.ResourceConstants;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    public class FirmwareUpdatePictureConverter : IValueConverter
    {
        /// <summary>
        /// Only Motor, Pump and Bearing have entries here.
        /// </summary>
        private static readonly Dictionary<AssetTypeId, string> _assetIcons = new Dictionary<AssetTypeId, string>
        {
            {AssetTypeId.Motor, FirmwareUpdateMotor},
            {AssetTypeId.Pump, FirmwareUpdatePump},
            {AssetTypeId.Bearing, FirmwareUpdateBearing}
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AssetTypeId assetType)
            {
                // ContainsKey guards the indexer, which would otherwise throw
                // KeyNotFoundException.
                if (_assetIcons.ContainsKey(assetType))
                {
                    return _assetIcons[assetType];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The converter is one-way; binding back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
