/*
 * Hardware revision and variance ids with their names. The class derives from
 * ObservableDictionary, but these are plain auto-properties, so setting them raises no
 * PropertyChanged.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class HardwareRevisionResponse : ObservableDictionary
    {
        public int HardwareRevisionID { get; set; }

        public string HardwareRevisionName { get; set; }

        public int HardwareVarianceID { get; set; }

        public string HardwareVarianceName { get; set; }
    }
}
