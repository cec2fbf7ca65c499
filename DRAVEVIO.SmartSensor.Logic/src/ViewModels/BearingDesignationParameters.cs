using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A bundle class containing the parameters for the bearing designation page.
    /// </summary>
    public class BearingDesignationParameters
    {
        /// <summary>
        /// Gets or sets the title of the bearing.
        /// </summary>
        public string NameplateTitle { get; set; }

        /// <summary>
        /// Gets or sets the bearing nameplate item.
        /// </summary>
        public NameplateModel BearingNameplateItem { get; set; }
    }
}
