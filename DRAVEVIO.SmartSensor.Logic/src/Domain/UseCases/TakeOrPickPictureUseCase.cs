/*
 * Gets an image either from the camera or from the photo gallery through the cross-platform media
 * plugin and returns its bytes through the callback. ExecuteAsync uses the request type to choose
 * a path. Each path checks the needed permissions in turn and then confirms the plugin supports
 * the action, showing a message if not. Only then does it take or pick a photo. Every file that
 * comes back is recorded so Stop can delete it later. A static flag lets only one request run at a
 * time.
 */
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TakeOrPickPictureUseCase : IUseCase<TakeOrPickPictureParameters, TakeOrPickPictureUseCase.ICallback>
    {
        private static readonly ILogger _logger = DependencyService.Get<ILogger>();

        public interface ICallback
        {
            void OnImageLoadSuccess(byte[] imageData);
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        /// <summary>
        /// Static, so it is shared by every instance. A request arriving while any other is still
        /// running returns at once with no callback.
        /// </summary>
        private static bool _isBusy = false;

        private TakeOrPickPictureParameters _parameters;
        private ICallback _callback;

        /// <summary>
        /// Holds every image file handed out since the last Stop, so their files can be deleted
        /// together.
        /// </summary>
        private readonly List<MediaFile> _imagesToDelete;

        public TakeOrPickPictureUseCase(IPopupManager popup, ILocalization localization)
        {
            _popup = popup;
            _localization = localization;
            _imagesToDelete = new List<MediaFile>();
        }

        public async Task ExecuteAsync(TakeOrPickPictureParameters parameters, ICallback callback = null)
        {
            if (_isBusy)
            {
                return;
            }

            _parameters = parameters;
            _callback = callback;

            _isBusy = true;
            try
            {
                // A request type other than these two does nothing and gives no callback.
                if (_parameters.RequestType == TakeOrPickRequestType.TakePicture)
                {
                    await TakePictureAsync();
                }
                else if (_parameters.RequestType == TakeOrPickRequestType.PickPicture)
                {
                    await PickPictureAsync();
                }
            }
            finally
            {
                // Cleared also when an awaited step throws, so later requests still run.
                _isBusy = false;
            }
        }

        public async void Stop()
        {
            // Deletes each recorded file by its path and then empties the list. Byte arrays
            // already given to the callback stay usable, because they were copied into memory.
            foreach (MediaFile file in _imagesToDelete)
            {
                await FileUtils.DeleteFileAsync(file.Path);
            }

            _imagesToDelete.Clear();
        }

        private async Task TakePictureAsync()
        {
            // Both the Camera and the Storage permission must be granted. Storage is only checked
            // after Camera is granted, and a refusal ends the request with no callback.
            bool isCameraAccessGranted = await PermissionUtils.CheckPermissionAsync(PermissionType.Camera);
            if (isCameraAccessGranted)
            {
                isCameraAccessGranted = await PermissionUtils.CheckPermissionAsync(PermissionType.Storage);
            }

            if (isCameraAccessGranted)
            {
                bool isCameraReady = await InitCameraAsync();
                if (isCameraReady)
                {
                    // The photo is limited to the configured maximum width or height, and is not
                    // saved to the album.
                    MediaFile mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = PictureConstants.MaxSupportedWidthHeight,
                        SaveToAlbum = false
                    });

                    await DispatchImageAsync(mediaFile);
                }
            }
        }

        private async Task PickPictureAsync()
        {
            // Storage is checked first and Photos only after it is granted. Either refusal ends
            // the request silently.
            bool isStorageAccessGranted = await PermissionUtils.CheckPermissionAsync(PermissionType.Storage);
            if (isStorageAccessGranted)
            {
                isStorageAccessGranted = await PermissionUtils.CheckPermissionAsync(PermissionType.Photos);
            }

            if (isStorageAccessGranted)
            {
                bool isGalleryReady = await InitGalleryAsync();
                if (isGalleryReady)
                {
                    MediaFile mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = PictureConstants.MaxSupportedWidthHeight
                    });

                    await DispatchImageAsync(mediaFile);
                }
            }
        }

        private async Task<bool> InitCameraAsync()
        {
            // The plugin is initialized before its availability flags are read.
            await CrossMedia.Current.Initialize();

            // A missing camera or missing support for taking photos both lead to the same message,
            // and the request stops.
            if ((!CrossMedia.Current.IsCameraAvailable ||
                !CrossMedia.Current.IsTakePhotoSupported))
            {
                await _popup.ShowMessageAsync(_localization.GetString("Error_NoCamera"),
                                              _localization.GetString("Error_NoCameraAvailable"));
                return false;
            }

            return true;
        }

        private async Task<bool> InitGalleryAsync()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await _popup.ShowMessageAsync(_localization.GetString("Error_NoGallery"),
                                              _localization.GetString("Error_NoGalleryAvailable"));
                return false;
            }

            return true;
        }

        private async Task DispatchImageAsync(MediaFile imageFile)
        {
            // A null file ends the request with no callback and nothing recorded.
            if (imageFile == null)
            {
                return;
            }

            // Recorded before it is read, so Stop still removes the file if reading it fails.
            _imagesToDelete.Add(imageFile);

            using (var ms = new System.IO.MemoryStream())
            using (System.IO.Stream imageStream = imageFile.GetStream())
            {
                // The stream is rewound so the whole image is copied even if the plugin has
                // already read from it.
                imageStream.Position = 0;
                await imageStream.CopyToAsync(ms);
                _callback?.OnImageLoadSuccess(ms.ToArray());
            }
        }
    }
}
