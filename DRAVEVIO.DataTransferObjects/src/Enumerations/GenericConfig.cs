/*
 * Generic configuration groups with explicit values 0 to 9 and Undefined at 0; because each value
 * is written by hand, a new member needs an unused number and cannot rely on its position in the
 * list.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum GenericConfig
    {
        Undefined = 0,
        ApplicationUpdateURL = 1,
        AssetHealthSupportEmail = 2,
        GenericWorkerConfiguration = 3,
        LatestAppVersion = 4,
        MaintenanceModeConfiguration = 5,
        MarketplaceOriginator = 6,
        OrganizationSubscription = 7,
        WorkflowMethodConfiguration = 8,
        ArubaConfigurationProfile = 9
    }
}
