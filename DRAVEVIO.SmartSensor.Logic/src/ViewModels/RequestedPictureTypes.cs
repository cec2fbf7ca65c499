/*
 * Which pictures are requested: asset, nameplate, or both.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public enum RequestedPictureTypes
    {
        Both,
        Asset,
        Nameplate
    }
}
