/*
 * Holds a health code and a color string in the ObservableDictionary base, under keys equal to the
 * property names. AssetMeasurementResponse uses it for its HealthStatus.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using Enums;
    using MvvmHelpers;

    public class HealthStatus : ObservableDictionary
    {
        public AssetHealthStatus HealthCode
        {
            get { return Get<AssetHealthStatus>("HealthCode"); }
            set { Set(value, "HealthCode"); }
        }

        public string HealthColor
        {
            get { return Get<string>("HealthColor"); }
            set { Set(value, "HealthColor"); }
        }
    }
}
