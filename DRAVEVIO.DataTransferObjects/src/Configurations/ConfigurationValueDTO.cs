using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Configurations
{
    /// <summary>
    /// One app configuration value, by key.
    /// </summary>
    public class ConfigurationValueDTO : BaseDTO
    {
        public AppConfigKey type { get; set; }

        public object value { get; set; }
    }
}
