/*
 * Turns an asset type or a sensor type into the name of its placeholder image for data binding,
 * using two fixed lookup tables. Any other value gives an empty name, and converting back is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    public class AssetIconConverter : IValueConverter
    {
        private static readonly Dictionary<AssetTypeId, string> _assetIcons = new Dictionary<AssetTypeId, string>
        {
            { AssetTypeId.Motor,                "motor_image_placeholder"},
            { AssetTypeId.Pump,                 "pump_image_placeholder"},
            { AssetTypeId.Bearing,              "bearing_image_placeholder"},
            { AssetTypeId.Ambient,              "ambient_image_placeholder" },
            { AssetTypeId.EcmDrive,             "ecmdrive_image_placeholder" },
        };

        /// <summary>
        /// Several sensor types share image names with asset types. For example, SmartSensor and
        /// Motor both give motor_image_placeholder, and Edwin gives the bearing image. Only
        /// CoMoSensor has an image of its own here.
        /// </summary>
        private static readonly Dictionary<SensorType, string> _sensorTypeIcons = new Dictionary<SensorType, string>
        {
            { SensorType.SmartSensor,           "motor_image_placeholder"},
            { SensorType.Pump,                  "pump_image_placeholder"},
            { SensorType.Edwin,                 "bearing_image_placeholder"},
            { SensorType.Ambient,               "ambient_image_placeholder" },
            { SensorType.EcmDrive,              "ecmdrive_image_placeholder" },
            { SensorType.CoMoSensor,            "como_image_placeholder" },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type pattern both unboxes and rejects null, so a null value falls through to the
            // empty-name return.
            if (value is AssetTypeId assetTypeId && _assetIcons.ContainsKey(assetTypeId))
                return _assetIcons[assetTypeId];
            if (value is SensorType sensorType && _sensorTypeIcons.ContainsKey(sensorType))
                return _sensorTypeIcons[sensorType];

            // Unmapped enum values, values of other types and null all end here with an empty
            // name, not null.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
