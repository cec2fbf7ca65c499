/*
 * Firmware deployment filter criteria numbered 1 to 6, with the start and end serial numbers as
 * separate members.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum FirmwareDeploymentFilterType
    {
        HardwareRevision = 1,
        Organization = 2,
        AssetProperty = 3,
        StartSerialNumber = 4,
        EndSerialNumber = 5,
        HardwareVariance = 6
    }
}
