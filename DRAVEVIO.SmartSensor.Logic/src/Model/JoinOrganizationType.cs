/*
 * Ways of joining an organization, with explicit values from None at 0 to 6.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum JoinOrganizationType
    {
        None = 0,
        CreateNew = 1,
        JoinViaName = 2,
        JoinViaMail = 3,
        Migrate = 4,
        UseWithoutOrganization = 5,
        RequestMoreInfo = 6
    }
}
