/*
 * One start-stop interval: non-nullable from and to timestamps and an integer value.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class AssetStartStopDataDTO : BaseDTO
    {
        public DateTime dateFrom { get; set; }
        public DateTime dateTo { get; set; }
        public int value { get; set; }
    }
}
