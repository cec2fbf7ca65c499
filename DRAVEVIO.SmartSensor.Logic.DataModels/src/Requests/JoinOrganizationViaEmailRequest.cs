/*
 * Request to join an organization by email address; the address is set once in the constructor and
 * cannot be changed outside the class.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class JoinOrganizationViaEmailRequest
    {
        public JoinOrganizationViaEmailRequest(string emailAddress)
        {
            EmailAddress = emailAddress;
        }

        public string EmailAddress { get; private set; }
    }
}
