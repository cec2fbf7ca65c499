/*
 * Describes a user's organization; instances are equal only with the same non-null OrganizationID,
 * so one with a null id is unequal even to itself.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class UserOrganizationResponse
	{
		public int? OrganizationID { get; set; }

		public bool IsPrivateOrgarnization { get; set; }

		public string OrganizationName { get; set; }

		public DateTime? JoinedOn { get; set; }

		public override bool Equals(object obj) => (obj as UserOrganizationResponse)?.OrganizationID?.Equals(OrganizationID) ?? false;

		public override int GetHashCode() => OrganizationID?.GetHashCode() ?? 0;
	}
}
