/*
 * Names a subscription level by id, name and description.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SubscriptionLevel
	{
		public string Description { get; set; }

        public int? Id { get; set; }

        public string Name { get; set; }
    }
}
