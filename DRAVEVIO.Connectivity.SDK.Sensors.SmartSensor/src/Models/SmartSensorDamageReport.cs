using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// The smart sensor damage report model.
    /// Returns a list of <see cref="SmartSensorDamageRecord"/> with a description of the damage that the sensor was predicated.
    /// </summary>
    public class SmartSensorDamageReport
    {
        /// <summary>
        /// The list is created empty in the constructor and is never replaced, because the property
        /// is get-only.
        /// </summary>
        public List<SmartSensorDamageRecord> DamageReport { get; }

        public SmartSensorDamageReport()
        {
            DamageReport = new List<SmartSensorDamageRecord>();
        }
    }
}
