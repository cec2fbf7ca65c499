/*
 * Pairs a manufacturer id with its name. BearingManufacturerDetails extends it.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class Manufacturer
    {
        public int ManufacturerID { get; set; }

        public string ManufacturerName { get; set; }
    }
}
