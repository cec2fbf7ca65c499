/*
 * Maps an AssetTypeId to the name tag image key for that asset. Inputs that are not an
 * AssetTypeId, or types absent from the map, return an empty string.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;
using static DRAVEVIO.SmartSensor.UI.Phone.Constants.ResourceConstants;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    public class NameTagIconConverter : IValueConverter
    {
        /// <summary>
        /// Five asset types are mapped: Motor, Pump, Bearing, Ambient and EcmDrive.
        /// </summary>
        private static readonly Dictionary<AssetTypeId, string> _assetIcons = new Dictionary<AssetTypeId, string>
        {
            {AssetTypeId.Motor, AssetNameTagMotorImage},
            {AssetTypeId.Pump, AssetNameTagPumpImage},
            {AssetTypeId.Bearing, AssetNameTagBearingImage},
            {AssetTypeId.Ambient, AssetNameTagAmbientImage},
            {AssetTypeId.EcmDrive, AssetNameTagEcmDriveImage},
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value is AssetTypeId assetType)
            {
                // The key is checked first because the dictionary indexer throws on a missing key.
                if(_assetIcons.ContainsKey(assetType))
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
