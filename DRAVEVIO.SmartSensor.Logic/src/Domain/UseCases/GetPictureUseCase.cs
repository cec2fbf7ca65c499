/*
 * Resolves one picture of an asset to a local file path, reporting through an optional callback
 * and also returning the path. The picture entry is found in the asset's picture list by unique
 * id, or by picture type when no id is given. A file of the requested size that is already stored
 * locally is used as is; otherwise the file is downloaded through the API invoker and stored with
 * SavePictureUseCase. The current parameter, callback, chosen entry and last dispatched path live
 * in fields, so overlapping ExecuteAsync calls on one instance would overwrite each other's state.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	public class GetPictureUseCase : IUseCase<GetPictureUseCase.Parameter, string, GetPictureUseCase.ICallback>
	{
		private readonly IApiInvoker _apiInvoker;
		private readonly SavePictureUseCase _savePictureUseCase;

		private Parameter _parameter;
		private ICallback _callback;

		private AssetPictureResponse _pictureInfo;
		private string _picturePath;

		public GetPictureUseCase(IApiInvoker apiInvoker)
		{
			_apiInvoker = apiInvoker;
			_savePictureUseCase = new SavePictureUseCase();
		}

		public async Task<string> ExecuteAsync(Parameter parameter, ICallback callback = null)
		{
			_parameter = parameter;
			_callback = callback;

			// An explicit UniqueId takes precedence over PictureType. A missing asset or picture
			// list leaves _pictureInfo null.
			_pictureInfo = parameter.UniqueId == null
				? _parameter?.Asset?.AssetPictures?.FirstOrDefault(p => p.PictureType == _parameter.PictureType)
				: _parameter?.Asset?.AssetPictures?.FirstOrDefault(p => p.UniqueId == _parameter.UniqueId);
			// Writes the found id back into the caller's Parameter object, so later steps and file
			// paths use it even when only PictureType was given.
			parameter.UniqueId = parameter.UniqueId ?? _pictureInfo?.UniqueId;

			// Reached when no id was given and no picture has the type, or when an empty id was
			// given.
			if (string.IsNullOrEmpty(parameter.UniqueId))
			{
				DispatchFail();
				return null;
			}

			// For a full-size request, a stored thumbnail is reported first. OnPictureGetSuccess
			// can therefore fire twice: first with the thumbnail path, then with the full-size
			// path.
			if (_parameter.PictureSize == PictureSize.FullSize)
			{
				var isThumbnailExit = await PictureUtils.IsPictureExistAsync(parameter.UniqueId, PictureSize.Thumbnail);
				if (isThumbnailExit)
				{
					DispatchSuccess(PictureSize.Thumbnail);
				}
			}

			var isPictureExist = await PictureUtils.IsPictureExistAsync(parameter.UniqueId, _parameter.PictureSize);
			if (isPictureExist)
			{
				DispatchSuccess(_parameter.PictureSize);
			}
			else if (_pictureInfo != null)
			{
				await DownloadPictureAsync(_pictureInfo);
			}
			else
			{
				// An explicit UniqueId that matches no entry in the asset's list ends here,
				// because there is no entry to download from.
				DispatchFail();
			}

			// Holds the path of the last success dispatch. After a thumbnail success followed by a
			// failed full-size load, it is the thumbnail path. It stays null if no success has
			// been dispatched on this instance.
			return _picturePath;
		}

		public void Stop()
		{
		}

		private async Task DownloadPictureAsync(AssetPictureResponse pictureResponse)
		{
			// Picks the server path whose Size equals the requested size. If there is no such
			// entry or no API invoker, the call fails without making a request.
			var path = pictureResponse.PicturePath?.FirstOrDefault(p => p.Size == _parameter.PictureSize)?.Path;
			if (!string.IsNullOrEmpty(path) && _apiInvoker != null)
			{
				await _apiInvoker.InvokeAsync(AssetApi
					.DownloadPicture(path)
					.OnSuccesAsync(async (pictureBytes) =>
					{
						// The downloaded bytes are wrapped in a request carrying the entry's type
						// and id before being saved.
						var picture = PictureUtils.CreatePictureRequest(pictureResponse.PictureType, pictureBytes, pictureResponse.UniqueId);
						await SavePictureLocally(picture);
					})
					.OnFailure(error =>
					{
						DispatchFail();
					}));

			}
			else
			{
				DispatchFail();
			}
		}

		private async Task SavePictureLocally(DataModels.Requests.AssetPictureRequest assetPicture)
		{
			await _savePictureUseCase.ExecuteAsync(new SavePictureUseCase.Parameter
			{
				AssetPicture = assetPicture,
				PictureSize =  _parameter.PictureSize
			});
			// Success is dispatched only after the save has completed.
			DispatchSuccess(_parameter.PictureSize);
		}

		private void DispatchSuccess(PictureSize pictureSize)
		{
			_picturePath = PictureUtils.GetPictureFilePath(_parameter.UniqueId, pictureSize);
			_callback?.OnPictureGetSuccess(_picturePath);
		}

		private void DispatchFail()
		{
			_callback?.OnPictureGetFail();
		}

		public class Parameter
		{
			public AssetExtendedResponse Asset { get; set; }
			public AssetPictureType PictureType { get; set; }
			public string UniqueId { get; set; }
			/// <summary>
			/// Defaults to FullSize, which turns on the thumbnail-first reporting above.
			/// </summary>
			public PictureSize PictureSize { get; set; } = PictureSize.FullSize;
		}

		public interface ICallback
		{
			void OnPictureGetSuccess(string picturePath);
			void OnPictureGetFail();
		}
	}
}
