/*
 * Request to join an organization by its name; the name is set once in the constructor and cannot
 * be changed outside the class.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class JoinOrganizationViaNameRequest
    {
        public JoinOrganizationViaNameRequest(string organizationName)
        {
            OrganizationName = organizationName;
        }

        public string OrganizationName { get; private set; }
    }
}
