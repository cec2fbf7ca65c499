/*
 * Maintenance kinds: Undefined 0 and FOTA 1, both set explicitly.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public enum MaintenanceType
    {
        Undefined = 0,
        FOTA = 1
    }
}
