/*
 * An integer value that applies over the span from DateFrom to DateTo.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AssetStartStopData
    {
        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public int Value { get; set; }
    }
}
