/*
 * Describes a sensor with its asset, plant and organization, its type, properties, subscription,
 * firmware and configuration profile.
 */
using System.Collections.Generic;
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SensorResponse
	{
		/// <summary>
		/// AssetID and PlantID are nullable, so readers must handle a sensor without them.
		/// </summary>
		public int? AssetID { get; set; }
		public string AssetName { get; set; }
		public int? PlantID { get; set; }
		public string PlantName { get; set; }
		public DateTime? CommisioningDate { get; set; }
		public DateTime? LastActivityDate { get; set; }
		public string FirmwareVersion { get; set; }
		public string Location { get; set; }
		public UserOrganizationResponse Organization { get; set; }
		public DateTime? LastResetDate { get; set; }

		public SensorTypeResponse SensorType { get; set; }

		public IList<SensorPropertyValueResponse> Properties { get; set; }

		/// <summary>
		/// This holds the element type of NameplateData, so the list can be wrapped through
		/// NameplateData's collection constructor.
		/// </summary>
		public IList<AssetPropertyResponse> AssetProperties { get; set; }

		public SensorSubscriptionDetailsResponse Subscription { get; set; }

		public string BaseFirmwareVersion { get; set; }

		public string Revision { get; set; }
        public bool IsCommissioned { get; set; }
		public string ConfigurationProfileName { get; set; }

		public int? ConfigurationProfileID { get; set; }

	}
}
