/*
 * Extends Manufacturer with per-bearing figures: BSF, BPFI, BPFO, a count held as a double, and a
 * sealed flag.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class BearingManufacturerDetails : Manufacturer
    {
        public int BearingID { get; set; }

        public double BSF { get; set; }

        public double BPFI { get; set; }

        public double BPFO { get; set; }

        public double BearingCount { get; set; }

        public bool BearingSealed { get; set; }
    }
}
