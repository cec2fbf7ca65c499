/*
 * Abstract base for per-firmware measurement type settings: a measurement type ID plus six boolean
 * flags, each false unless set.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareMeasurementTypeBaseDTO : BaseDTO
    {
        public int measurementTypeID { get; set; }
        public bool isEditable { get; set; }
        public bool isHealthParameter { get; set; }
        public bool isEnabled { get; set; }
        public bool isVisible { get; set; }
        public bool isCalibrationEnabled { get; set; }
        public bool enableDataValidation { get; set; }
    }
}
