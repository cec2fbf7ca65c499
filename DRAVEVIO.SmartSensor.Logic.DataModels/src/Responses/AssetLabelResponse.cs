/*
 * Plain data for one label assigned to an asset: its id, its text and when it was assigned.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetLabelResponse
    {
        public int LabelID { get; set; }

        public DateTime LabelAssignedOn { get; set; }

        public string LabelValue { get; set; }
    }
}
