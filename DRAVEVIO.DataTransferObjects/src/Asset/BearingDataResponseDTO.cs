/*
 * Returns bearing figures: roller and pitch diameters and contact angle as decimals, and the
 * number of rollers as an integer.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class BearingDataResponseDTO : BaseDTO
    {
        public decimal meanRollerDiameter { get; set; }

        public decimal pitchDiameter { get; set; }

        public decimal contactAngle { get; set; }

        public int numberOfRollers { get; set; }
    }
}
