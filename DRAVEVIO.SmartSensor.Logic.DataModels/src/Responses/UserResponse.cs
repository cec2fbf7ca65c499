/*
 * Identifies a user by id and name, with their organization.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class UserResponse
	{
		public int UserID { get; set; }

		public string UserName { get; set; }

		public UserOrganizationResponse Organization { get; set; }
	}
}
