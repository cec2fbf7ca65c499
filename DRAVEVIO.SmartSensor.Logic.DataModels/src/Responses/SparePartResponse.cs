/*
 * Describes one spare part line: item, part code, product name and quantity.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class SparePartResponse
	{
		 public string Item { get; set; }

		 public string PartCode { get; set; }

		 public string ProductName { get; set; }

		 public int Quantity { get; set; }
	}
}
