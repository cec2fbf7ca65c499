using System;

namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    /// <summary>
	/// Information about sensor to be shown on a card
	/// </summary>
	public class SensorCardModel
    {
        public string SerialNumber { get; set; }

        public string ChipID { get; set; }

        public string FirmwareVersion { get; set; }

        public string HardwareVersion { get; set; }

        public string MacAdress { get; set; }

        /// <summary>
        /// A DateTime with no time zone information, so the Kind set by the producer decides how it
        /// is read.
        /// </summary>
        public DateTime ActivatedOn { get; set; }
    }
}
