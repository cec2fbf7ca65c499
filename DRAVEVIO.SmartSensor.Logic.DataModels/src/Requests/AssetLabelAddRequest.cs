/*
 * Request body holding the text of one label to add to an asset.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AssetLabelAddRequest
    {
        public string LabelValue { get; set; }
    }
}
