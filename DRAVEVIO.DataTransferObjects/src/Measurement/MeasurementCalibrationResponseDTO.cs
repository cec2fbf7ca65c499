/*
 * Calibration response that adds the asset ID and the name of the measurement type.
 */
namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementCalibrationResponseDTO : MeasurementCalibrationRequestDTO
    {
        public int assetID { get; set; }
        public string measurementTypeName { get; set; }
    }
}
