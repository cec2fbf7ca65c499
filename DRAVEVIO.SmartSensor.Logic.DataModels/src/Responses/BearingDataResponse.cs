/*
 * Response with bearing geometry: roller and pitch diameters, contact angle and number of rollers.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class BearingDataResponse
    {
        public float MeanRollerDiameter { get; set; }

        public float PitchDiameter { get; set; }

        public float ContactAngle { get; set; }

        public int NumberOfRollers { get; set; }
    }
}
