/*
 * Picks the active one of a nameplate's three motor configurations by its SelectedMotorConfig
 * value, which the decoder reads from two bits of the configuration byte.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal class CoMoMotorSensorUtils
    {
        /// <summary>
        /// Gets the selected motor config
        /// </summary>
        /// <param name="nameplate">A nameplate object</param>
        /// <returns>Selected motor configuration</returns>
        internal static CoMoMotorConfiguration GetSelectedMotorConfig(CoMoMotorNameplate nameplate)
        {
            // Values 1 to 3 map to the matching configuration.
            switch (nameplate.SelectedMotorConfig)
            {
                case 1:
                    return nameplate.MotorConfig1;

                case 2:
                    return nameplate.MotorConfig2;

                case 3:
                    return nameplate.MotorConfig3;

                // Any other value falls back to the first configuration. Two bits allow 0 to 3, so
                // 0 is the case that lands here.
                default:
                    return nameplate.MotorConfig1;
            }
        }
    }
}
