/*
 * Audit log modules; the only member, FirmwareManagement, takes the default value 0.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AuditLogModule
    {
        FirmwareManagement
    }
}
