/*
 * Pairs an industry type id with its name.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class IndustryType
    {
        public int IndustryTypeID { get; set; }

        public string IndustryTypeName { get; set; }
    }
}
