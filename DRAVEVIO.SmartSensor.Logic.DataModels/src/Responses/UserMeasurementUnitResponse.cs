/*
 * Adds the measurement unit group's name to what the request type carries.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class UserMeasurementUnitResponse : UserMeasurementUnitRequest
	{
		public string MeasurementUnitGroupName
		{
			get; set;
		}
	}
}
