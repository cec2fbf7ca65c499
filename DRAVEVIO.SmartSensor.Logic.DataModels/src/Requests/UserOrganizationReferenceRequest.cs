/*
 * Request body holding only an email address.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class UserOrganizationReferenceRequest
    {
        public string EmailAddress { get; set; }
    }
}
