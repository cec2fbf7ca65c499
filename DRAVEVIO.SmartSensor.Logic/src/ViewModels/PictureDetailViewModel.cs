/*
 * Shows one asset picture at full size and lets the user ask to make it the default or delete it.
 * Neither request changes the picture here: each sets a flag on the PictureDetailParameters
 * received in OnCreate and navigates back, so the page that passed that object reads the flags
 * after returning. The picture comes from unsaved bytes, confirmed bytes, the model's own
 * ImageSource or an API fetch at the user's preferred size, in that order of preference.
 */
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A view model containing the logic behind the picture detail page.
    /// </summary>
    public class PictureDetailViewModel : PageBaseViewModel
    {
        private readonly UserProfileRepository _userProfileRepository;
        /// <summary>
        /// Shared with the page that opened this one; the flags set on it are the only result this
        /// page hands back.
        /// </summary>
        private PictureDetailParameters _parameters;

        /// <summary>
        /// Creates a new instance of the <see cref="PictureDetailViewModel" /> class.
        /// </summary>
        public PictureDetailViewModel()
        {
            _userProfileRepository = new UserProfileRepository();

            Commands["SetDefaultImage"] = new Command(CmdSetDefaultImage);
            Commands["DeleteImage"] = new Command(CmdDeleteImage);
        }

        private void CmdSetDefaultImage()
        {
            if (_parameters != null)
            {
                _parameters.ShouldBeSetAsDefault = true;
            }
            // Goes back even without parameters, in which case nothing is flagged.
            Navigation.GoBackAsync();
        }

        private void CmdDeleteImage()
        {
            // Only the Ok result of the deletion warning sets the flag and leaves; any other
            // result keeps the page open.
            Popup.ShowMessageAsync(null, Localization.GetString("AssetImage_DeletionWarning"), Localization.GetString("Button_Cancel"), null,
                result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        if (_parameters != null)
                        {
                            _parameters.ShouldBeDeleted = true;
                        }                        
                        Navigation.GoBackAsync();
                    }
                },false);
        }

        /// <summary>
        /// Called on page creation when has some created data.
        /// </summary>
        /// <param name="navigationData">The created data.</param>
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // A direct cast: null skips all initialization below, while a value of another type
            // throws InvalidCastException.
            _parameters = (PictureDetailParameters)navigationData;

            if (_parameters != null)
            {
                RequestedPictureType = _parameters.RequestedPictureType;
                // Must be set before InitPicture, which uses it to choose between the model's
                // ImageSource and an API fetch.
                AreButtonsEnabled = _parameters.ButtonsEnabled;
                InitPicture();
            }
        }

        private async void InitPicture()
        {
            var pictureModel = _parameters?.PictureModel;

            if (pictureModel is null)
            {
                return;
            }

            if (pictureModel.UnsavedFullSizePictureContent != null)
            {
                // Unsaved bytes take precedence over confirmed ones; the factory makes a fresh
                // MemoryStream on each call, so the image can be read again from the same array.
                ImageSource = ImageSource.FromStream(() => new MemoryStream(pictureModel.UnsavedFullSizePictureContent));
            }
            else if (pictureModel.ConfirmedFullSizePictureContent != null)
            {
                ImageSource = ImageSource.FromStream(() => new MemoryStream(pictureModel.ConfirmedFullSizePictureContent));
            }
            else if (!AreButtonsEnabled)
            {
                // With buttons disabled no fetch is made; a model without an ImageSource is shown
                // as a load failure.
                ImageSource = _parameters.PictureModel.ImageSource;
                IsLoadingFailed = ImageSource == null;
            }
            else
            {
                var uniqueId = _parameters.PictureModel.UniqueId;

                // InitPicture is async void, so OnCreate has already returned when these awaits
                // finish, and the image appears later.
                var preferredPictureSize = await
                    _userProfileRepository.GetPreferredPictureSizeAsync();
                ImageSource = await PictureUtils.GetImageByIdAsync(ApiInvoker, _parameters.Asset, uniqueId, preferredPictureSize);

                IsLoadingFailed = ImageSource == null;
            }
        }

        /// <summary>
        /// Gets the requested picture.
        /// </summary>
        public ImageSource ImageSource { get => Get<ImageSource>(); private set => Set(value); }

        /// <summary>
        /// Gets possible failures on loading.
        /// </summary>
        public bool IsLoadingFailed { get => Get<bool>(); private set => Set(value); }

        /// <summary>
        /// Gets the picture type according to selection.
        /// </summary>
        public AssetPictureType RequestedPictureType { get => Get<AssetPictureType>(); private set => Set(value); }

        /// <summary>
        /// Gets a value indicating whether edit and delete picture buttons are enabled.
        /// </summary>
        public bool AreButtonsEnabled { get => Get<bool>(); private set => Set(value); }
    }
}
