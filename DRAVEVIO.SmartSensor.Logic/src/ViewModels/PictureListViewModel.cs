/*
 * Drives a page where the user edits an asset's default pictures (asset image and/or nameplate)
 * and a gallery of attachment pictures. OnCreate reads the navigation parameters, fills both
 * collections and starts loading images; camera or gallery picks go through the take-or-pick use
 * case, whose callback adds a gallery picture and opens the detail page with a parameters object
 * kept in a field. On start, the flags on that same object decide whether the picture becomes the
 * selected default or is removed. Edits pile up as unsaved content on the picture models and in
 * two pending lists until Done, which either sends them through the add and delete use cases or
 * hands them back through the parameters' unsaved result list. Both failure callbacks set one
 * shared flag that picks the final message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Constants;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Passes itself as the callback to its use cases, so results come back through
    /// OnImageLoadSuccess, OnPictureAdd* and OnPictureDeletion* rather than as return values.
    /// </summary>
    public class PictureListViewModel : PageBaseViewModel, TakeOrPickPictureUseCase.ICallback, AddPictureForAssetUseCase.ICallback, DeletePictureUseCase.ICallback
    {
        private readonly TakeOrPickPictureUseCase _takeOrPickPictureUseCase;
        private readonly AddPictureForAssetUseCase _addPictureForAssetUseCase;
        private readonly SavePictureUseCase _savePictureUseCase;
        private readonly DeletePictureUseCase _deletePictureUseCase;
        private readonly UserProfileRepository _userProfileRepository;
        /// <summary>
        /// Server deletions for gallery pictures that had no local content; they are sent only on
        /// Done, and only when SavePictures is true.
        /// </summary>
        private readonly ICollection<DeletePictureUseCase.Parameter> _deletePictureRequests;
        /// <summary>
        /// Pictures that came in through UnsavedPicturesResult and were deleted here; on save their
        /// entries are removed from that list by UniqueId.
        /// </summary>
        private readonly ICollection<PictureModel> _removedUnsavedPictures;

        private AssetPictureParameters _parameters;
        /// <summary>
        /// Non-null while the outcome of a detail page opened by CmdOpenGalleryPicture still has to
        /// be handled; set-default and delete clear it.
        /// </summary>
        private PictureDetailParameters _pictureDetailParams;
        /// <summary>
        /// Only ever set to true in this class; SavePictures reads it at the end to choose between
        /// the success and the error message.
        /// </summary>
        private bool _isSavingFailed;

        public PictureListViewModel()
        {
            _addPictureForAssetUseCase = new AddPictureForAssetUseCase(ApiInvoker);
            _savePictureUseCase = new SavePictureUseCase();
            _takeOrPickPictureUseCase = new TakeOrPickPictureUseCase(Popup, Localization);
            _deletePictureUseCase = new DeletePictureUseCase(ApiInvoker);
            _userProfileRepository = new UserProfileRepository();
            DefaultPictures = new ObservableCollection<PictureModel>();
            GalleryPictures = new ObservableCollection<PictureModel>();
            _deletePictureRequests = new List<DeletePictureUseCase.Parameter>();
            _removedUnsavedPictures = new List<PictureModel>();

            Commands["Done"] = new Command(CmdDone);
            Commands["OpenCamera"] = new Command(CmdOpenCamera);
            Commands["OpenGallery"] = new Command(CmdOpenGallery);
            // The command parameter is cast to int, so the view must pass the carousel position as
            // an int.
            Commands["ChangeCurrentDefaultPicture"] = new Command(p => CmdChangeCurrentDefaultPicture((int)p));
            Commands["OpenGalleryPicture"] = new Command<PictureModel>(CmdOpenGalleryPicture);
        }

        #region Overrides of ViewModelBase
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Any other type of navigation data leaves _parameters null. The three steps run in
            // this order because LoadPictures fetches images only for entries the Init methods
            // left without an ImageSource.
            _parameters = navigationData as AssetPictureParameters;
            InitDefaultPictures();
            InitGalleryPictures();
            LoadPictures();
        }

        public override void OnStart()
        {
            base.OnStart();

            // The flags are read from the same object that was handed to the detail page.
            if (_pictureDetailParams != null)
            {
                TakeActionForGalleryImage();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            _takeOrPickPictureUseCase.Stop();
        }

        public override void OnBackRequested()
        {
            // Pending changes are any picture with unsaved full-size content, a queued deletion or
            // a removed unsaved picture. If there are any, the confirmation dialog handles
            // navigation instead.
            if (GetNewOrUpdatedPictures().Any() || _deletePictureRequests.Any() || _removedUnsavedPictures.Any())
            {
                ShowCancelMessage();
                return;
            }

            base.OnBackRequested();
        }
        #endregion

        #region Commands
        private void CmdDone()
        {
            SavePictures();
        }

        private async void CmdOpenCamera()
        {
            // The captured picture arrives later through OnImageLoadSuccess.
            await _takeOrPickPictureUseCase.ExecuteAsync(new TakeOrPickPictureParameters { RequestType = TakeOrPickRequestType.TakePicture }, this);
        }

        private async void CmdOpenGallery()
        {
            await _takeOrPickPictureUseCase.ExecuteAsync(new TakeOrPickPictureParameters { RequestType = TakeOrPickRequestType.PickPicture}, this);
        }

        private void CmdChangeCurrentDefaultPicture(int position)
        {
            // A position outside the collection yields null as the current default picture.
            CurrentDefaultPicture = DefaultPictures.ElementAtOrDefault(position);
        }

        private void CmdOpenGalleryPicture(PictureModel pm)
        {
            // Kept in a field, not just passed, so OnStart can read the ShouldBeSetAsDefault and
            // ShouldBeDeleted flags afterwards.
            _pictureDetailParams = new PictureDetailParameters
            {
                Asset = _parameters.Asset,
                PictureModel = pm,
                RequestedPictureType = CurrentDefaultPicture.PictureInfos.Type,
                ButtonsEnabled = true
            };
            Navigation.GoPageAsync<IPictureDetailPage>(_pictureDetailParams);
        }

        #endregion

        #region TakeOrPictureUseCase.ICallback

        public async void OnImageLoadSuccess(byte[] imageData)
        {
            // The new picture is inserted at the top of the gallery and then opened straight away
            // in the detail page, where it can be set as default or deleted.
            await Popup.ShowProgressAsync();
            PictureModel pictureModel = await CreateNewGalleryImageAsync(imageData);
            CmdOpenGalleryPicture(pictureModel);
            await Popup.HideProgressAsync();
        }

        #endregion


        private async void SavePictures()
        {
            // Runs first so that removed unsaved pictures leave the caller's list before any new
            // requests are appended.
            _removedUnsavedPictures.Foreach(removed => _parameters.UnsavedPicturesResult.Remove(r => r.AssetPicture.UniqueId == removed.UniqueId));
            // Lazy query: it is re-evaluated on every Any and foreach below, still giving the same
            // pictures because nothing here clears their unsaved content.
            var newOrUpdatedPictures = GetNewOrUpdatedPictures();
            if (newOrUpdatedPictures.Any())
            {
                var addPictureParams = CreateAddPictureRequests(newOrUpdatedPictures);
                // Without SavePictures nothing is sent. The requests go back to the caller through
                // UnsavedPicturesResult, and OnPictureAddSuccess is called directly to refresh the
                // shared AssetImageSet.
                if (_parameters.SavePictures)
                {
                    await InvokeAddPictureUseCaseAsync(addPictureParams);
                    await SaveThumbnailPicturesInLocalAsync(newOrUpdatedPictures);
                }
                else
                {
                    addPictureParams.Foreach(p => _parameters.UnsavedPicturesResult.Add(p));
                    OnPictureAddSuccess();
                }
            }
            // Queued deletions are sent only in SavePictures mode; otherwise they are dropped when
            // the page goes back.
            if (_parameters.SavePictures && _deletePictureRequests.Any())
            {
                await InvokeDeletePictureUseCaseAsync(_deletePictureRequests);
            }

            // && binds tighter than ||, so this means: not saving, or nothing added and nothing
            // deleted. Example: SavePictures true with one new picture takes the else branch and
            // shows a message, whose callback then navigates back.
            if (!_parameters.SavePictures || !newOrUpdatedPictures.Any() && !_deletePictureRequests.Any())
            {
                await Navigation.GoBackAsync();
            }
            else if (_parameters.SavePictures)
            {
                if (_isSavingFailed == false)
                {
                    ShowSuccessMessage();
                }
                else
                {
                    ShowErrorMessage();
                }
            }
        }

        private IEnumerable<AddPictureForAssetUseCase.Parameter> CreateAddPictureRequests(
            IEnumerable<PictureModel> newOrUpdatedPictures)
        {
            var requests = new List<AddPictureForAssetUseCase.Parameter>();
            foreach (var pictureModel in newOrUpdatedPictures)
            {
                // One full-size request per picture, always for the asset from the parameters.
                var request = new AddPictureForAssetUseCase.Parameter
                {
                    Asset = _parameters.Asset,
                    AssetPicture = PictureUtils.CreatePictureRequest(
                        pictureModel.Type.AssetPictureType,
                        pictureModel.UnsavedFullSizePictureContent),
                    PictureSize = DataModels.Enums.PictureSize.FullSize
                };

                // The id generated for the request is copied back onto the model so the thumbnail
                // saved afterwards uses the same UniqueId.
                pictureModel.UniqueId = request.AssetPicture.UniqueId;
                requests.Add(request);
            }
            return requests;
        }

        private async Task SaveThumbnailPicturesInLocalAsync(IEnumerable<PictureModel> newOrUpdatedPictures)
        {
            foreach (PictureModel p in newOrUpdatedPictures)
            {
                // In this class only CreateNewGalleryImageAsync sets thumbnail content, so updated
                // default pictures are skipped here.
                if (p.UnsavedThumbnailPictureContent != null)
                {
                    await _savePictureUseCase.ExecuteAsync(new SavePictureUseCase.Parameter
                    {
                        AssetPicture = PictureUtils.CreatePictureRequest(
                            p.Type.AssetPictureType,
                            p.UnsavedThumbnailPictureContent,
                            p.UniqueId),
                        PictureSize = DataModels.Enums.PictureSize.Thumbnail
                    });
                }
            }
        }

        /// <summary>
        /// Failures do not throw here; they arrive through OnPictureAddFail and set
        /// _isSavingFailed.
        /// </summary>
        private async Task InvokeAddPictureUseCaseAsync(IEnumerable<AddPictureForAssetUseCase.Parameter> addPictureParams)
        {
            await Popup.ShowProgressAsync();
            await _addPictureForAssetUseCase.ExecuteAsync(addPictureParams, this);
            await Popup.HideProgressAsync();
        }

        private async Task InvokeDeletePictureUseCaseAsync(IEnumerable<DeletePictureUseCase.Parameter> deleteRequests)
        {
            await Popup.ShowProgressAsync();
            await _deletePictureUseCase.ExecuteAsync(deleteRequests, this);
            await Popup.HideProgressAsync();
        }

        public void OnPictureAddSuccess()
        {
            // Any is checked before First, so only picture types present on the page are copied
            // back into the shared AssetImageSet for the caller.
            if (DefaultPictures.Any(p => p.Type.AssetPictureType == DataModels.Enums.AssetPictureType.AssetImage))
            {
                _parameters.AssetImageSet.AssetImageSource =
                    DefaultPictures.First(p => p.Type.AssetPictureType == DataModels.Enums.AssetPictureType.AssetImage).ImageSource;
            }
            if (DefaultPictures.Any(p => p.Type.AssetPictureType == DataModels.Enums.AssetPictureType.NameplateImage))
            {
                _parameters.AssetImageSet.NameplateImageSource =
                    DefaultPictures.First(p => p.Type.AssetPictureType == DataModels.Enums.AssetPictureType.NameplateImage).ImageSource;
            }
        }

        public void OnPictureAddFail()
        {
            // Only recorded here; the message is chosen once SavePictures has finished both use
            // cases.
            _isSavingFailed = true;
        }

        public void OnPictureDeletionSuccess()
        {
            // nothing to do
        }

        public void OnPictureDeletionFail()
        {
            _isSavingFailed = true;
        }


        #region Picture Handlers
        private async Task<PictureModel> CreateNewGalleryImageAsync(byte[] imageData)
        {
            // The thumbnail is cropped to the attachment dimensions. The stream factory creates a
            // new MemoryStream on each call, so the image source can be read more than once.
            byte[] thumbnailData = await CropPictureAsync(imageData, PictureConstants.AttachmentPicture);
            var newPicture = new PictureModel(PictureConstants.AttachmentPicture, _parameters.AssetTypeId)
            {
                UnsavedFullSizePictureContent = imageData,
                UnsavedThumbnailPictureContent = thumbnailData,
                ImageSource = ImageSource.FromStream(() => { return new MemoryStream(thumbnailData); })
            };
            // Index 0 keeps the gallery newest first, matching the descending timestamp order used
            // in InitGalleryPictures.
            GalleryPictures.Insert(0, newPicture);
            return newPicture;
        }

        private void TakeActionForGalleryImage()
        {
            // Set-default is checked first, so if both flags are set the picture is not deleted.
            if (_pictureDetailParams.ShouldBeSetAsDefault)
            {
                SetPictureAsDefault();
            }
            else if (_pictureDetailParams.ShouldBeDeleted)
            {
                DeleteGalleryPicture();
            }
        }

        private async void SetPictureAsDefault()
        {
            // Captured before any await, so the picture that was selected when the detail page
            // returned is the one updated, even if the selection changes during a download.
            PictureModel currentDefaultPicture = CurrentDefaultPicture;
            // picture content could be in different sources
            byte[] pictureContent;
            // Sources in order: content taken in this session, content from an earlier unsaved
            // result, then a download at the user's preferred size.
            if (_pictureDetailParams.PictureModel.UnsavedFullSizePictureContent != null)
            {
                pictureContent = _pictureDetailParams.PictureModel.UnsavedFullSizePictureContent;
            }
            else if (_pictureDetailParams.PictureModel.ConfirmedFullSizePictureContent != null)
            {
                pictureContent = _pictureDetailParams.PictureModel.ConfirmedFullSizePictureContent;
            }
            else
            {
                string uniqueID = _pictureDetailParams.PictureModel.UniqueId;
                var preferredPictureSize = await _userProfileRepository.GetPreferredPictureSizeAsync();
                pictureContent =
                    await PictureUtils.GetPictureBytesAsync(ApiInvoker, _parameters.Asset, uniqueID, preferredPictureSize);
            }

            await UpdateCurrentPictureAsync(currentDefaultPicture, pictureContent);
            _pictureDetailParams = null;
        }

        private async Task UpdateCurrentPictureAsync(PictureModel currentDefaultPicture, byte[] pictureContent)
        {
            // A null result, for example from a failed download, leaves the default picture
            // unchanged.
            if (pictureContent != null)
            {
                byte[] croppedPictureData =
                    await CropPictureAsync(pictureContent, currentDefaultPicture.PictureInfos);
                // Setting unsaved content is what makes GetNewOrUpdatedPictures include this
                // default picture on save; it is cropped to that picture's own dimensions.
                currentDefaultPicture.UnsavedFullSizePictureContent = croppedPictureData;
                currentDefaultPicture.ImageSource = ImageSource.FromStream(() => { return new MemoryStream(croppedPictureData); });
            }
        }

        private void DeleteGalleryPicture()
        {
            var pictureToDelete = _pictureDetailParams.PictureModel;

            // Three cases: no local content means the picture exists only on the server, so a
            // delete is queued; confirmed content means it came from UnsavedPicturesResult and is
            // recorded for removal there; only unsaved content means it was just taken, and
            // removing it from the gallery is enough.
            if (pictureToDelete.UnsavedFullSizePictureContent == null && pictureToDelete.ConfirmedFullSizePictureContent == null)
            {
                var request = new DeletePictureUseCase.Parameter
                {
                    Asset = _pictureDetailParams.Asset,
                    AssetPicture =
                        PictureUtils.CreatePictureRequest(pictureToDelete.Type.AssetPictureType, null, pictureToDelete.UniqueId)
                };
                _deletePictureRequests.Add(request);
            }
            else if (pictureToDelete.ConfirmedFullSizePictureContent != null)
            {
                _removedUnsavedPictures.Add(pictureToDelete);
            }
            
            GalleryPictures.Remove(pictureToDelete);
            _pictureDetailParams = null;
        }
        #endregion

        #region Init

        private void InitDefaultPictures()
        {
            // Both adds the asset picture first, then the nameplate. At least one branch must
            // match, since First throws on an empty collection.
            bool both = _parameters.RequestedPictureTypes == RequestedPictureTypes.Both;
            if (both || _parameters.RequestedPictureTypes == RequestedPictureTypes.Asset)
            {
                DefaultPictures.Add(new PictureModel(PictureConstants.AssetPicture, _parameters.AssetTypeId)
                {
                    Title = Localization.GetString("Text_AssetImage"),
                    ImageSource = _parameters.AssetImageSet.AssetImageSource
                });
            }

            if (both || _parameters.RequestedPictureTypes == RequestedPictureTypes.Nameplate)
            {
                DefaultPictures.Add(new PictureModel(PictureConstants.NameplatePicture, _parameters.AssetTypeId)
                {
                    Title = Localization.GetString("Text_NameplateImage"),
                    ImageSource = _parameters.AssetImageSet.NameplateImageSource
                });
            }

            CurrentDefaultPicture = DefaultPictures.First();
        }

        private void InitGalleryPictures()
        {
            // Attachments from an earlier unsaved session come first, decoded from Base64 and
            // keeping their UniqueId so a later removal can match them.
            var lastAddedGalleryPictures = _parameters.UnsavedPicturesResult?.Where(p => p.AssetPicture.PictureType == DataModels.Enums.AssetPictureType.Attachment);
            if (lastAddedGalleryPictures != null)
            {
                foreach (var p in lastAddedGalleryPictures)
                {
                    GalleryPictures.Add(new PictureModel(PictureConstants.AttachmentPicture, _parameters.AssetTypeId, p.AssetPicture.UniqueId)
                    {
                        ConfirmedFullSizePictureContent = Convert.FromBase64String(p.AssetPicture.FileContent)
                    });
                }
            }

            // Server attachments follow, newest first. They carry no content, so LoadPictures
            // fetches their thumbnails by id.
            var galleryPictures = _parameters.Asset?.AssetPictures
                ?.Where(p => p.PictureType == DataModels.Enums.AssetPictureType.Attachment)
                .OrderByDescending(p => p.Timestamp);
            if (galleryPictures != null)
            {
                foreach (var p in galleryPictures)
                {
                    GalleryPictures.Add(new PictureModel(PictureConstants.AttachmentPicture, _parameters.AssetTypeId, p.UniqueId));
                }
            }
        }

        private void LoadPictures()
        {
            // Only defaults without an image passed in through AssetImageSet are fetched; each
            // result is written back to AssetImageSet, and a null result marks IsLoadingFailed.
            if (_parameters.Asset != null)
            {
                DefaultPictures.Where(p => p.ImageSource == null).Foreach(async p =>
                {
                    if (p.Type.AssetPictureType == DataModels.Enums.AssetPictureType.AssetImage)
                    {
                        p.ImageSource = await PictureUtils.GetAssetImageAsync(ApiInvoker, _parameters.Asset);
                        p.IsLoadingFailed = p.ImageSource == null;
                        _parameters.AssetImageSet.AssetImageSource = p.ImageSource;
                    }
                    else if (p.Type.AssetPictureType == DataModels.Enums.AssetPictureType.NameplateImage)
                    {
                        p.ImageSource = await PictureUtils.GetNameplateImageAsync(ApiInvoker, _parameters.Asset);
                        p.IsLoadingFailed = p.ImageSource == null;
                        _parameters.AssetImageSet.NameplateImageSource = p.ImageSource;
                    }
                });
            }
            GalleryPictures.Where(p => p.ImageSource == null).Foreach(async p =>
            {
                // Server pictures are fetched as thumbnails by id, while pictures with confirmed
                // content are cropped locally and need no request.
                if (p.ConfirmedFullSizePictureContent == null)
                {
                    p.ImageSource = await PictureUtils.GetImageByIdAsync(ApiInvoker, _parameters.Asset, p.UniqueId, DataModels.Enums.PictureSize.Thumbnail);
                    p.IsLoadingFailed = p.ImageSource == null;
                }
                else
                {
                    byte[] thumbnailPictureData = await CropPictureAsync(p.ConfirmedFullSizePictureContent, PictureConstants.AttachmentPicture);
                    p.ImageSource = ImageSource.FromStream(() => { return new MemoryStream(thumbnailPictureData); });
                }
            });
        }

        #endregion

        public ObservableCollection<PictureModel> DefaultPictures { get; }

        public ObservableCollection<PictureModel> GalleryPictures { get; }

        /// <summary>
        /// Stored in the base class property store under its own name.
        /// </summary>
        public PictureModel CurrentDefaultPicture
        {
            get
            {
                return Get<PictureModel>("CurrentDefaultPicture");
            }
            set
            {
                Set(value, "CurrentDefaultPicture");
            }
        }

        private IEnumerable<PictureModel> GetNewOrUpdatedPictures()
        {
            // A picture counts as new or updated exactly when it holds unsaved full-size content,
            // whether it is a default or a gallery picture.
            return DefaultPictures.Where(p => p.UnsavedFullSizePictureContent != null)
                .Concat(GalleryPictures.Where(p => p.UnsavedFullSizePictureContent != null));
        }

        private async Task<byte[]> CropPictureAsync(byte[] imageData, PictureInformations pictureInfo)
        {
            // The target size comes from the width and height in the given picture information.
            return await PictureUtils.CropPictureAsync(imageData, pictureInfo.Width, pictureInfo.Height);
        }

        private async void ShowSuccessMessage()
        {
            // Navigation back happens in the callback, after the message hides itself.
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_UpdatePictureSuccess"),
                d => { Navigation.GoBackAsync(); });
        }

        private async void ShowErrorMessage()
        {
            // Unlike the success message, this one waits for the user to dismiss it before
            // navigating back.
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_UpdatePictureError"),
                null, null, d => { Navigation.GoBackAsync(); }, false);
        }

        private async void ShowCancelMessage()
        {
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_CalncePictureConfirmation"),
                Localization.GetString("Text_Cancel"),
                Localization.GetString("Text_Ok"), d =>
                {
                    // Only Ok leaves the page; Cancel keeps the pending edits on screen.
                    if (d == DialogResult.Ok)
                    {
                        Navigation.GoBackAsync();
                    }
                }, false);
        }
    }
}
