/*
 * Steps of the join-organization wizard, numbered explicitly from None at 0 to 5.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum JoinOrganizationWizardState
    {
        None = 0,
        OtherColleaguesUsingApp = 1,
        ColaborateNeeded = 2,
        ServicetoSameAssetNeeded = 3,
        OrganizationNameKnown = 4,
        EmailAdressKnown = 5
    }
}
