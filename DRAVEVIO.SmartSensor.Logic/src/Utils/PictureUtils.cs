/*
 * Fetches, stores, encodes and crops asset pictures. The Get methods run GetPictureUseCase and
 * turn the file name it returns into an ImageSource or a byte array, returning null when no file
 * name comes back. Local copies are named from a unique ID and a size, so the save, path and
 * existence helpers all use the same name. CropPictureAsync scales and center-crops image bytes to
 * a target box and returns PNG.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Plugin.ImageEdit;
using Plugin.ImageEdit.Abstractions;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
	public static class PictureUtils
	{
		public static async Task<ImageSource> GetAssetImageAsync(IApiInvoker apiInvoker, AssetExtendedResponse asset)
		{
			var filename = await new GetPictureUseCase(apiInvoker).ExecuteAsync(new GetPictureUseCase.Parameter { Asset = asset, PictureType = AssetPictureType.AssetImage, PictureSize = PictureSize.Thumbnail });
			return filename != null ? ImageSource.FromFile(filename) : null;
		}

		public static async Task<ImageSource> GetNameplateImageAsync(IApiInvoker apiInvoker, AssetExtendedResponse asset)
		{
			var filename = await new GetPictureUseCase(apiInvoker).ExecuteAsync(new GetPictureUseCase.Parameter { Asset = asset, PictureType = AssetPictureType.NameplateImage, PictureSize = PictureSize.Thumbnail });
			return filename != null ? ImageSource.FromFile(filename) : null;
		}

		public static async Task<ImageSource> GetImageByIdAsync(IApiInvoker apiInvoker, AssetExtendedResponse asset, string pictureUniqueId, PictureSize pictureSize)
		{
			var filename = await new GetPictureUseCase(apiInvoker).ExecuteAsync(new GetPictureUseCase.Parameter { Asset = asset, UniqueId = pictureUniqueId, PictureSize = pictureSize });
			return filename != null ? ImageSource.FromFile(filename) : null;
		}

		public static async Task<byte[]> GetPictureBytesAsync(IApiInvoker apiInvoker, AssetExtendedResponse asset, string pictureUniqueId, PictureSize pictureSize)
		{
			var filename = await new GetPictureUseCase(apiInvoker).ExecuteAsync(new GetPictureUseCase.Parameter { Asset = asset, UniqueId = pictureUniqueId, PictureSize = pictureSize });
			if (filename == null)
			{
				return null;
			}
			// Only the bare file name is passed on, dropping any folder part of the returned name.
			using var stream = await FileUtils.OpenFileAsync(Path.GetFileName(filename));
			using var memoryStream = new MemoryStream();
			stream.CopyTo(memoryStream);
			return memoryStream.ToArray();
		}

		public static string GetPictureFilePath(string uniqueId, PictureSize pictureSize)
		{
			return FileUtils.GetFilePath(GetPictureFileName(uniqueId, pictureSize));
		}

		public static async Task<string> SavePictureAsync(string uniqueId, PictureSize pictureSize, byte[] bytes)
		{
			return await FileUtils.SaveFileAsync(GetPictureFileName(uniqueId, pictureSize), bytes);
		}

		public static async Task<bool> IsPictureExistAsync(string uniqueId, PictureSize pictureSize)
		{
			return await FileUtils.IsExistsAsync(GetPictureFileName(uniqueId, pictureSize));
		}

		public static AssetPictureRequest CreatePictureRequest(AssetPictureType pictureType, byte[] pictureContent, string uniqueId = null)
		{
			// Without a given ID, one is built from the current UTC ticks followed directly by a
			// new GUID; bytes are sent as Base64, and null bytes give null content.
			return new AssetPictureRequest
			{
				UniqueId = uniqueId ?? DateTime.UtcNow.Ticks + Guid.NewGuid().ToString(),
				PictureType = pictureType,
				FileContent = pictureContent == null ? null : Convert.ToBase64String(pictureContent)
			};
		}

		public static async Task<byte[]> CropPictureAsync(byte[] imageByteArray, int width, int height)
		{
			IEditableImage image = await CrossImageEdit.Current.CreateImageAsync(imageByteArray);
			using (image)
			{
				return await Task.Run(() =>
				{
					// A ratio above 1 means the source is larger than the target in that
					// dimension: width for the first, height for the second.
					double imageRatio = (double)image.Width / width;
					double targetRatio = (double)image.Height / height;
					if (imageRatio > 1 && targetRatio > 1)
					{
						if (imageRatio < targetRatio)
						{
							// Example: a 2000x3000 source into 500x500 gives ratios 4 and 6; at
							// width 500 the height is 750, so the crop starts (750-500)/2 = 125
							// pixels down.
							int offset = (int)((image.Height / imageRatio - height) / 2);
							image.Resize(width, 0).Crop(0, offset, width, height);
						}
						else if (targetRatio < imageRatio)
						{
							int offset = (int)((image.Width / targetRatio - width) / 2);
							image.Resize(0, height).Crop(offset, 0, width, height);
						}
						else
						{
							// Equal ratios mean the aspect already matches, so scaling alone fits
							// the box.
							image.Resize(width, height);
						}
					}
					else if (imageRatio > 1 || targetRatio > 1)
					{
						// Only one side is too large, so that side is center-cropped without
						// scaling: 400x800 into 500x500 keeps rows 150 to 650 and gives 400x500.
						// When neither side is too large, the image is only re-encoded.
						if (imageRatio <= 1)
						{
							int offset = (image.Height - height) / 2;
							image.Crop(0, offset, image.Width, height);
						}
						else if (targetRatio <= 1)
						{
							int offset = (image.Width - width) / 2;
							image.Crop(offset, 0, width, image.Height);
						}
					}

					return image.ToPng();
				});
			}
		}

		private static string GetPictureFileName(string uniqueId, PictureSize pictureSize)
		{
			// A null or empty ID gives a null name; otherwise ID abc with Thumbnail gives
			// abc-Thumbnail.
			return string.IsNullOrEmpty(uniqueId) ? null : $"{uniqueId}-{pictureSize}";
		}
	}
}
