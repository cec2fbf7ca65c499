/*
 * Restricts screen orientation to portrait, landscape or all; Portrait is the enum default.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public enum OrientationType
    {
        Portrait,
        Landscape,
        All
    }

    public interface IOrientationService
    {
        void SetSupportedOrientation(OrientationType orientation);
    }
}
