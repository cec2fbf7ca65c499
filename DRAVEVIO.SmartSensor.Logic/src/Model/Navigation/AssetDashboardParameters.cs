/*
 * Carries the arguments for opening an asset dashboard: the asset and whether to show its health
 * status card, both fixed at construction.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;


namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public class AssetDashboardParameters
    {
        public AssetDashboardParameters(AssetExtendedResponse asset, bool showHealthStatusCard = false)
        {
            Asset = asset;
            ShowHealthStatusCard = showHealthStatusCard;
        }

        public AssetExtendedResponse Asset { get; }

        public bool ShowHealthStatusCard { get; }
    }
}
