/*
 * Callback for the plant map popup that receives the selected asset's integer ID.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void PlantMapPopupAssetSelectedEventHandler(int assetID);
}
