/*
 * Request body holding only an organization name.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class UserOrganizationRequest
    {
        public string OrganizationName { get; set; }
    }
}
