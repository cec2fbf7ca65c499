/*
 * Plain data for one property of an asset: its name, its value as text, type names, precision and
 * unit group. AssetExtendedResponse holds a list of these.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetPropertyResponse
    {
        public string AssetPropertyValue { get; set; }

        public string AssetPropertyName { get; set; }

        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }

        public string AssetPropertyType { get; set; }

        public string AssetPropertyDataType { get; set; }

        public int AssetPropertyPrecision { get; set; }
    }
}
