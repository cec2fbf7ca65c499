/*
 * Represents one asset picture for display, pairing picture information and asset type with an
 * observable title, image source, picture kind and load-failure flag. The internal byte arrays
 * hold picture content kept alongside the displayed image.
 */
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using Xamarin.Forms;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class PictureModel : ObservableDictionary
    {
        public PictureModel(PictureInformations infos, AssetTypeId assetType, string uniqueId = null)
            : base()
        {
            _assetType = assetType;

            PictureInfos = infos;
            UniqueId = uniqueId;

            // Type combines the asset type with the picture type read from infos, so a null infos
            // throws a NullReferenceException here.
            Type = new AssetPictureParameter
            {
                AssetTypeId = assetType,
                AssetPictureType = infos.Type
            };
        }


        public string Title
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public ImageSource ImageSource
        {
            get { return Get<ImageSource>(); }
            set { Set(value); }
        }

        public AssetPictureParameter Type
        {
            get { return Get<AssetPictureParameter>(); }
            // Private setter, so Type keeps the value built in the constructor.
            private set { Set(value); }
        }

        public bool IsLoadingFailed
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
                

        private AssetTypeId _assetType;


        internal string UniqueId { set; get; }

        internal PictureInformations PictureInfos { get; private set; }

        internal byte[] UnsavedFullSizePictureContent { set; get; }

        internal byte[] UnsavedThumbnailPictureContent { set; get; }

        internal byte[] ConfirmedFullSizePictureContent { set; get; }
    }
}
