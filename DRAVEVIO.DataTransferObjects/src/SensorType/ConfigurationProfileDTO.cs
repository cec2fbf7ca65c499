/*
 * Configuration profile identified by a numeric ID and a name.
 */
namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class ConfigurationProfileDTO : BaseDTO
    {
        public int configurationProfileID { get; set; }
        public string configurationProfileName { get; set; }
    }
}
