/*
 * Chooses placeholder image keys for asset pictures. EditImagePlaceholderConverter maps an asset
 * type to its edit placeholder, or a bool upload-failure flag to a fail or downloading icon.
 * PlaceholderConverter reads an AssetPictureParameter and, for asset images, hands the asset type
 * to a new EditImagePlaceholderConverter. Nameplate images get a fixed file name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Model;
using Xamarin.Forms;
using static DRAVEVIO.SmartSensor.UI.Phone.Constants.ResourceConstants;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{ 
    public class EditImagePlaceholderConverter : IValueConverter
    {
        /// <summary>
        /// Four asset types are mapped. Any other AssetTypeId falls through to an empty string.
        /// </summary>
        private static readonly Dictionary<AssetTypeId, string> _assetIcons = new Dictionary<AssetTypeId, string>
        {
            {AssetTypeId.Motor, EditMotorImagePlaceholder},
            {AssetTypeId.Pump, EditPumpImagePlaceholder},
            {AssetTypeId.Bearing, EditBearingImagePlaceholder},
            {AssetTypeId.Ambient, EditAmbientImagePlaceholder}
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AssetTypeId assetType)
            {
                if (_assetIcons.ContainsKey(assetType))
                {
                    return _assetIcons[assetType];
                }
            }
            else if (value is bool isUploadFailure)
            {
                // True means the picture failed, so the fail icon is shown. False shows the
                // downloading icon.
                if(isUploadFailure)
                {
                   return PictureDownloadFail;
                }

                return PictureDownloading;
            }
            // This is reached for unmapped asset types and for any other value type.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class PlaceholderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AssetPictureParameter pictureParameter)
            {
                switch (pictureParameter.AssetPictureType)
                {
                    case AssetPictureType.AssetImage:
                        // A new converter is created on each call. Its Convert reads only the
                        // value, so passing null for targetType, parameter and culture works.
                        return new EditImagePlaceholderConverter().Convert(pictureParameter.AssetTypeId, null, null, null);
                    case AssetPictureType.NameplateImage:
                        // Unlike the other keys, this is a literal file name that includes its
                        // extension.
                        return "picture_nameplate_light.png";
                }
            }
            // Null is returned for non-parameter values and for picture types without a case.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
