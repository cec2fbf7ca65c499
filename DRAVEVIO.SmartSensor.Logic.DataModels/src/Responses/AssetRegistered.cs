/*
 * Plain data naming a registered asset by id, name, serial number and sensor identifier.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetRegistered
    {
        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string SensorIdentifier { get; set; }
    }
}
