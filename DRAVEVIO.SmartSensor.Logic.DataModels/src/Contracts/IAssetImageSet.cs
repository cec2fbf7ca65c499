/*
 * Contract pairing a settable identifier with settable Xamarin.Forms image sources for an asset
 * and its nameplate.
 */
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Contracts
{
    public interface IAssetImageSet
    {
        string UniqueID { get; set; }
        ImageSource AssetImageSource { get; set; }
        ImageSource NameplateImageSource { get; set; }
    }
}
