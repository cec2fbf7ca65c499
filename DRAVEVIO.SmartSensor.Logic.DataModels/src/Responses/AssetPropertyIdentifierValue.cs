/*
 * Pairs an optional numeric id with a text value, as listed in
 * PackageDropAssetProperty.AvailableValues.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetPropertyIdentifierValue
    {
        public int? Id { get; set; }

        public string Value { get; set; }
    }
}
