/*
 * Response telling whether an application update exists and giving its url.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class ApplicationUpdateResponse
    {
        public bool HasUpdate { get; set; }

        public string ApplicationUrl { get; set; }
    }
}
