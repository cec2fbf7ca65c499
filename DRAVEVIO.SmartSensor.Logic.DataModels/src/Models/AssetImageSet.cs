/*
 * Holds an asset's unique ID and its asset and nameplate pictures. Each property reads and writes
 * through the inherited Get and Set, keyed by its own name via nameof, so renaming a property
 * renames its key.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
	public class AssetImageSet : ObservableDictionary, IAssetImageSet
	{
		public string UniqueID
		{
			get => Get<string>(nameof(UniqueID));
			set => Set(value, nameof(UniqueID));
		}
		public ImageSource AssetImageSource
		{
			get => Get<ImageSource>(nameof(AssetImageSource));
			set => Set(value, nameof(AssetImageSource));
		}
		public ImageSource NameplateImageSource
		{
			get => Get<ImageSource>(nameof(NameplateImageSource));
			set => Set(value, nameof(NameplateImageSource));
		}
	}
}
