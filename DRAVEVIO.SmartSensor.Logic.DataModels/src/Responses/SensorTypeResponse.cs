/*
 * Describes a sensor type: its id, name and description, its type-level properties and its
 * configuration profiles.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SensorTypeResponse
	{
		public SensorType SensorTypeId { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public IList<SensorPropertyValueResponse> TypeProperties 	{ get; set; }

		public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }
    }

}
