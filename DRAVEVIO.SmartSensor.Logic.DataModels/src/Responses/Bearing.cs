/*
 * Plain data for a bearing number together with the details each manufacturer gives for it.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class Bearing
    {
        public int BearingID { get; set; }

        public string BearingNo { get; set; }

        public IList<BearingManufacturerDetails> Manufacturers { get; set; }
    }
}
