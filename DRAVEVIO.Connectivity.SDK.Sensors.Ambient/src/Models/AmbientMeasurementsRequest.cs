/*
 * Empty request type; reading measurements takes no input values.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models
{
    public class AmbientMeasurementsRequest
    {
    }
}
